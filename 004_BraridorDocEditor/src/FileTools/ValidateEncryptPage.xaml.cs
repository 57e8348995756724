/*
 * Dialog that decrypts a .p7s file into a new file. Picking the source also fills the target
 * folder and the name box from the source path, and the folder can then be changed on its own.
 * BtGenerate_Click checks the inputs and refuses to overwrite an existing file. It then runs
 * DocumentEncryptHelper.Decrypt on a worker and reports the result.
 */
using Bid.Library;
using Braridor.Doc.Editor.HandleFile;
using Braridor.Doc.Helper;
using System;
using System.IO;
using System.Windows;

using Bid.Controls.Xpf;
using Bid.Framework.Xpf;
using Bid.Library.CA;
using Braridor.Doc.Editor.BLL;

namespace Braridor.Doc.Editor.FileTools
{
    /// <summary>
    /// ValidateEncryptPage.xaml 的交互逻辑
    /// </summary>
    public partial class ValidateEncryptPage : BidDXWindow
    {
        public event ClickEventHandler ClickExitEvent;
        public ValidateEncryptPage()
        {
            InitializeComponent();
        }
        private void BtExit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void BtGenerate_Click(object sender, RoutedEventArgs e)
        {
            string sourceFilePath = labelSourceFile.Text;

            if (string.IsNullOrWhiteSpace(sourceFilePath))
            {
                AppClient.ShowMsg("请选择已加密的投标文件");
                return;
            }
            // The name box is joined to the chosen folder here; Path.Combine throws if either part
            // holds invalid path characters. Both the folder and the name must be set.
            string targetFilePath = System.IO.Path.Combine(labelTargetFile.Text, txtName.Text);
            if (string.IsNullOrWhiteSpace(labelTargetFile.Text) || string.IsNullOrWhiteSpace(txtName.Text))
            {
                AppClient.ShowMsg("请设置生成投标文件位置");
                return;
            }

            // An existing target is rejected here instead of being overwritten.
            if (System.IO.File.Exists(targetFilePath))
            {
                AppClient.ShowMsg(string.Format("文件 {0} 已经存在", targetFilePath));
                return;
            }
            // Both buttons stay disabled until the worker returns, so neither a second decryption
            // nor the exit button can run meanwhile. They are re-enabled whatever the outcome.
            btOk.IsEnabled = false;
            btExit.IsEnabled = false;

            var w = new AsyncWorker
            {
                Async = () =>
                {
                    var rs = DocumentEncryptHelper.Decrypt(sourceFilePath, targetFilePath);
                    // A failed result is rethrown so the worker ends with a failed status, and its
                    // message is shown in the callback.
                    if (!rs.CompletedSuccessfully)
                        throw rs.Exception;
                }
            };

            this.mc.RunAsync(w, o =>
            {
                btOk.IsEnabled = true;
                btExit.IsEnabled = true;
                if (o.Status == AsyncWorkerStatus.Completed)
                {
                    AppClient.ShowMsg(Window.GetWindow(this), "解密成功！");
                    // In a dialog shown with ShowDialog, setting DialogResult closes it; on
                    // failure the dialog stays open for another try.
                    this.DialogResult = true;
                }
                else
                {
                    AppClient.ShowMsg(Window.GetWindow(this), "解密失败：" + o.Exception.Message);
                }
            });
        }

        private void BtSourceFile_Click(object sender, RoutedEventArgs e)
        {
            var filePath = FileDialogHelper.OpenFileFromDialog("p7s files (*.p7s)|*.p7s", "请选择加密的投标文件");
            // A cancelled or empty selection leaves the earlier fields unchanged.
            if (!string.IsNullOrWhiteSpace(filePath))
            {
                labelSourceFile.Text = filePath;
                labelTargetFile.Text = System.IO.Path.GetDirectoryName(filePath);
                // Example: choosing C:\docs\a.p7s fills in the folder C:\docs and the name a, so
                // the default target is C:\docs\a with no extension.
                txtName.Text = Path.GetFileNameWithoutExtension(filePath);
            }
        }
        private void BtTargetFile_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.Description = "请选择解密后文件保存位置";

            var rs = dialog.ShowDialog();

            // Only OK updates the folder; cancelling keeps the previous one.
            if (rs == System.Windows.Forms.DialogResult.OK)
            {
                labelTargetFile.Text = dialog.SelectedPath;
            }
        }
    }
}
