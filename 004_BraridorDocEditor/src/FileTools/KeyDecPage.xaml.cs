/*
 * Lets the user pick a signed .p7s source file and a save path, type an eight-character key, and
 * decrypt the source into the target file. The two browse handlers only fill the path text boxes.
 * The generate handler reads those boxes back, validates them in order and queues the decryption
 * on the dispatcher with the buttons disabled and the busy indicator shown, then restores both
 * when it finishes. Exit is reported to the host through ClickExitEvent.
 */
using BusyIndicatorCtrl;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Braridor.Doc.Editor.FileTools
{
    /// <summary>
    /// KeyDecPage.xaml 的交互逻辑
    /// </summary>
    public partial class KeyDecPage : UserControl
    {
        /// <summary>
        /// Backing delegate for ClickExitEvent; the explicit add/remove accessors let this page
        /// test it for null and invoke it directly.
        /// </summary>
        private ClickEventHandler ClickExit;
        public event ClickEventHandler ClickExitEvent
        {
            add { ClickExit += value; }
            remove { ClickExit -= value; }
        }

        public KeyDecPage()
        {
            InitializeComponent();
        }

        private void BtExit_Click(object sender, RoutedEventArgs e)
        {
            if (ClickExit != null)
            {
                // Raised with this page as sender and null event args; nothing happens if no host
                // has subscribed.
                ClickExit(this, null);
            }
        }

        private void BtSourceFile_Click(object sender, RoutedEventArgs e)
        {
            string filePath = Braridor.Doc.Editor.BLL.FileDialogHelper.OpenFileFromDialog("p7s files (*.p7s)|*.p7s", "请选择签名文件路径", null);

            // A cancelled dialog leaves the previously chosen path untouched.
            if (!string.IsNullOrWhiteSpace(filePath))
            {
                this.labelSourceFile.Text = filePath;
            }
        }

        private void BtTargetFile_Click(object sender, RoutedEventArgs e)
        {
            string filePath = Braridor.Doc.Editor.BLL.FileDialogHelper.SaveFileFromDialog("All files (*.*)|*.*", "请选择解密文件路径", null);

            if (!string.IsNullOrWhiteSpace(filePath))
            {
                this.labelTargetFile.Text = filePath;
            }
        }

        private void BtGenerate_Click(object sender, RoutedEventArgs e)
        {
            string sourceFilePath = this.labelSourceFile.Text;

            if (string.IsNullOrWhiteSpace(sourceFilePath))
            {
                Bid.Framework.Xpf.AppClient.ShowMsg("请选择需要加密的投标文件");
                return;
            }

            string targetFilePath = this.labelTargetFile.Text;
            if (string.IsNullOrWhiteSpace(targetFilePath))
            {
                Bid.Framework.Xpf.AppClient.ShowMsg("请选择解密文件路径");
                return;
            }

            //用户密钥
            string key = this.lblKey.Text;
            // The key must be exactly eight characters, so a seven- or nine-character entry is
            // rejected before any file is touched.
            if (string.IsNullOrWhiteSpace(key) || key.Length != 8)
            {
                Bid.Framework.Xpf.AppClient.ShowMsg("无效的明文密钥错误");
                return;
            }

            this.btOk.IsEnabled = false;
            this.btExit.IsEnabled = false;

            bool hasError = false;
            this.busyCtrl.IsBusy = true;
            this.busyCtrl.Text = "正在解密文件...";
            // The action runs on the UI thread at Background priority, so the disabled buttons and
            // busy text are rendered before the blocking decryption starts.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    Braridor.Doc.FileEncryptHelper.FileEncryptHelper.Instance.Decrypt(sourceFilePath, targetFilePath, key);
                }
                catch (Exception ex)
                {
                    hasError = true;
                    Bid.Framework.Xpf.AppClient.ShowMsg("解密文件失败 " + ex.Message);
                }

                if (!hasError)
                {
                    Bid.Framework.Xpf.AppClient.ShowMsg("解密文件成功 ");
                }

                // Reached on success and failure alike, re-enabling the page so another attempt
                // can be made.
                this.btOk.IsEnabled = true;
                this.btExit.IsEnabled = true;
                this.busyCtrl.IsBusy = false;
            }), DispatcherPriority.Background, null);
        }
    }
}
