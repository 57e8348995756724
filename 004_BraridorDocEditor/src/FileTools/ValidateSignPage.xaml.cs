/*
 * Dialog that checks a signature. The user picks a .p7s signature file and a second file, and both
 * paths are passed to VerifyFileSignatureAttached on a background worker. The certificate helper
 * is created first, on the UI thread. On success the signer's common name from the returned
 * certificate is shown; on failure the exception message is shown.
 */
using Bid.Library;
using Braridor.Doc.Editor.HandleFile;
using System;
using System.Windows;
using Bid.Library.CA;
using Bid.Controls.Xpf;
using Bid.Framework.Xpf;
using Braridor.Doc.Editor.BLL;



namespace Braridor.Doc.Editor.FileTools
{
    /// <summary>
    /// ValidateSignPage.xaml 的交互逻辑
    /// </summary>
    public partial class ValidateSignPage : BidDXWindow
    {
        public event ClickEventHandler ClickExitEvent;
        public ValidateSignPage()
        {
            InitializeComponent();
        }
        private void BtExit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void BtValidateSign_Click(object sender, RoutedEventArgs e)
        {
            string sourceFilePath = lblSourceFile.Text;

            if (string.IsNullOrWhiteSpace(sourceFilePath))
            {
                AppClient.ShowMsg("请选择签名文件路径");
                return;
            }
            // Both paths only need to be non-blank here; nothing checks that the files exist
            // before the worker runs.
            string targetFilePath = lblTargetFile.Text;
            if (string.IsNullOrWhiteSpace(targetFilePath))
            {
                AppClient.ShowMsg("请验签的投标文件路径");
                return;
            }
            try
            {
                // If the helper cannot be created, its exception is thrown and caught below, so
                // the worker never starts.
                var caRs = CAHelper.CreateCFCA();
                if (!caRs.CompletedSuccessfully)
                    throw caRs.Exception;

                var ca = caRs.Content;
                var w = new AsyncReturnWorker<Bid.Library.CA.Certificate>
                {
                    Async = () =>
                    {
                        // On the worker, a successful result's Certificate becomes o.Content in
                        // the callback, and a failed one is rethrown so the status reads as
                        // failed.
                        var rs = ca.VerifyFileSignatureAttached(sourceFilePath, targetFilePath);
                        if (rs.CompletedSuccessfully)
                            return rs.Certificate;
                        else
                            throw rs.Exception;
                    }
                };

                this.mc.RunAsync(w, o =>
                {
                    if (o.Status == AsyncWorkerStatus.Completed)
                        AppClient.ShowMsg(this, "验签文件成功。\r\n签名人：" + o.Content.CN);
                    else
                        AppClient.ShowMsg(this, "验签文件失败:" + o.Exception.Message);
                });
            }
            catch (Exception ex)
            {
                // Only errors raised before the worker starts land here; verification errors
                // arrive through the callback instead.
                AppClient.ShowMsg(this, ex.Message);
            }
        }

        private void BtSourceFile_Click(object sender, RoutedEventArgs e)
        {
            var filePath = FileDialogHelper.OpenFileFromDialog("p7s files (*.p7s)|*.p7s", "请选择签名文件路径");
            if (!string.IsNullOrWhiteSpace(filePath))
            {
                lblSourceFile.Text = filePath;
            }
        }
        private void BtTargetFile_Click(object sender, RoutedEventArgs e)
        {            
            // The first filter lists all files, so any file type can be chosen.
            var filePath = FileDialogHelper.SaveFileFromDialog("All files (*.*)|*.*|bid files (*.bid)|*.bid", "请验签的投标文件路径");
            if (!string.IsNullOrWhiteSpace(filePath))
            {
                lblTargetFile.Text = filePath;
            }
        }
    }
}
