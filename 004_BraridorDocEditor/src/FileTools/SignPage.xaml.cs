/*
 * A dialog that signs any chosen file into a .p7s path picked in a save dialog. The signing button
 * requires both paths, then creates a CA agent for signature use on the UI thread. It runs the
 * actual signing on a background worker, whose callback reports success or the exception message.
 */
using Bid.Framework.Xpf;
using System;
using System.Windows;
using System.Windows.Controls;
using Bid.Library.CA;
using Bid.Library;
using System.IO;
using Braridor.Doc.Editor.BLL;
using Bid.Framework.Xpf.Converters;
using Bid.Framework.Xpf.Services;
using Braridor.Doc.Helper;
using Braridor.Doc.FileOperate;
using Bid.Framework.Xpf.Controls;
using Bid.Controls.Xpf;
using Braridor.Doc.Adapter;

namespace Braridor.Doc.Editor.FileTools
{
    /// <summary>
    /// SignPage.xaml 的交互逻辑
    /// </summary>
    public partial class SignPage : Bid.Controls.Xpf.BidDXWindow
    {
        public event ClickEventHandler ClickExitEvent;
        public SignPage()
        {
            InitializeComponent();
        }

        private void BtExit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// A failure to create the agent is thrown here and shown by the catch. A signing failure
        /// happens on the worker and reaches the callback as o.Exception instead. Whether the
        /// target file already exists is not checked here.
        /// </summary>
        private void BtSign_Click(object sender, RoutedEventArgs e)
        {
            string srcFile = lblSourceFile.Text;
            if (string.IsNullOrWhiteSpace(srcFile))
            {
                AppClient.ShowMsg(this, "请选择要签名的投标文件。");
                return;
            }
            string destFile = lblTargetFile.Text;
            if (string.IsNullOrWhiteSpace(destFile))
            {
                AppClient.ShowMsg(this, "请选择签名的投标文件路径。");
                return;
            }

            try
            {
                var result = CAHelper.Create(KeyUsage.Signature);

                if (!result.CompletedSuccessfully)
                    throw result.Exception;

                // The agent is captured by the worker lambda, so it is used on the background
                // thread.
                var agent = result.Content;

                AsyncWorker async = new AsyncWorker()
                {
                    Async = () =>
                    {
                        var sign = agent.SignatureDocument(srcFile, destFile);
                        if (!sign.CompletedSuccessfully)
                            throw sign.Exception;
                    }
                };

                mc.RunAsync(async, (o) =>
                {
                    if (o.Status == AsyncWorkerStatus.Completed)
                        AppClient.ShowMsg(this, "签名文件成功");
                    else
                        AppClient.ShowMsg(this, "签名文件失败:" + o.Exception.Message);
                });
            }
            catch (Exception ex)
            {
                AppClient.ShowMsg(this, ex.Message);
            }
        }

        private void BtSourceFile_Click(object sender, RoutedEventArgs e)
        {
            // Any file type is accepted. A cancelled dialog (blank result) keeps the current
            // source.
            string fileName = FileDialogHelper.OpenFileFromDialog("All files (*.*)|*.*", "请选择要签名的投标文件");
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                lblSourceFile.Text = fileName;
            }
        }

        private void BtTargetFile_Click(object sender, RoutedEventArgs e)
        {
            // Only the path is recorded here. The file itself is written later by the signing
            // agent.
            string fileName = FileDialogHelper.SaveFileFromDialog("p7s files (*.p7s)|*.p7s", "请选择签名的投标文件路径");
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                lblTargetFile.Text = fileName;
            }
        }
    }
}
