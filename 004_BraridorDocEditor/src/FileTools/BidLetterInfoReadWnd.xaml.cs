/*
 * Window that lets the user pick a bid file, reads its bid letter and shows the result by setting
 * it as the DataContext. Picking a ".p7s" file first decrypts it, in a background worker, to a
 * temporary ".bid" file in the cache folder, and then passes that copy to ReadLetter. ReadLetter
 * reads the display mode and the letter in a second worker. Its completion callback then chooses
 * which fields are shown and how they are labelled. The same window can load several files one
 * after another, so each read resets the labels before applying the mode.
 */
using System.Windows;
using System.Windows.Controls;
using Bid.Framework.Xpf;
using Microsoft.Win32;
using Bid.Controls.Xpf;
using Bid.Library;
using System.IO;
using Braridor.Doc.Helper;

namespace Braridor.Doc.Editor.FileTools
{
    /// <summary>
    /// BidLetterInfoReadWnd.xaml 的交互逻辑
    /// </summary>
    public partial class BidLetterInfoReadWnd : BidDXWindow
    {
        public BidLetterInfoReadWnd()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The button's default-button click and a left mouse press on it (handler below) both open
        /// the same file picker.
        /// </summary>
        private void btnSelectFile_DefaultButtonClick(object sender, RoutedEventArgs e)
        {
            SecectFile();
        }

        /// <summary>
        /// Uses the Microsoft.Win32 dialog, whose ShowDialog returns a nullable bool; only an
        /// explicit true counts as a choice.
        /// </summary>
        private void SecectFile()
        {
            OpenFileDialog dialog = new OpenFileDialog
            {
                Title = "选择投标文件",
                Filter = "投标文件（*.bid,*.tbid）|*.bid;*.tbid|加密文件|*.p7s"
            };

            bool? result = dialog.ShowDialog();
            if (result.HasValue && result.Value)
            {
                string tenderPath = dialog.FileName;
                btnSelect.Text = tenderPath;
                // The extension test ignores case, so "A.P7S" also goes to decryption. Any other
                // extension, including ".tbid", is read directly.
                string ext = Path.GetExtension(tenderPath);
                if (ext.ToLower() == ".p7s")
                {
                    ReadP7sLetter(tenderPath);
                }
                else
                {
                    ReadLetter(tenderPath);
                }
            }
        }

        private void ReadP7sLetter(string tendererFile)
        {
            // A new GUID on each call keeps repeated decryptions from writing to the same
            // temporary file.
            string tempFile = Path.Combine(CacheHelper.CacheFolder, System.Guid.NewGuid().ToString() + ".bid");

            var asyncWorker = new AsyncWorker { Async = () =>
            {
                var result = DocumentEncryptHelper.Decrypt(tendererFile, tempFile, null);
                // Rethrowing turns an unsuccessful decryption result into a worker exception
                // instead of a result that could be silently ignored.
                if (!result.CompletedSuccessfully) throw result.Exception;
            } };
            mc.RunAsync(asyncWorker, (o) =>
            {
                if (o.Status == AsyncWorkerStatus.Completed)
                {
                    ReadLetter(tempFile);
                }
                else AppClient.ShowMsg(this,o.Exception.Message);
            });
        }

        private void ReadLetter(string tendererFile)
        {
            string openlistType = "";
            string BidOpeningDisplayMode = "";
            // These locals are written inside the worker and read in the callback, which relies on
            // the callback running after the worker has finished.
            var asyncWorker = new AsyncReturnWorker<ResultInfo<BidLetterInfo>>
            {
                Async = () =>
                {
                    BidOpeningDisplayMode = DocumentHelper.GetBidOpeningDisplayMode(tendererFile);
                    openlistType = DocumentHelper.GetBidOpeningDisplayMode(tendererFile);
                    var result = BidLetterReader.Read(tendererFile);
                    return result;
                }
            };
            mc.RunAsync(asyncWorker, (o) =>
            {
                if (o.Status == AsyncWorkerStatus.Completed)
                {
                    // Failure can come at two levels: the worker itself failing, or the reader
                    // returning an unsuccessful result. Each case shows its own exception message.
                    if (o.Content.CompletedSuccessfully)
                    {
                        BidLetterInfo data = o.Content.Content;
                        DataContext = data;

                        // Labels and visibility set by an earlier file are reset to the window's own first.
                        lcManager.Visibility = lcQualityTarget.Visibility = Visibility.Visible;
                        lcManager.Label = "项目经理：";
                        lcDuration.Label = "工期：";
                        // Example: mode "02" hides the quality target and relabels the manager and
                        // duration fields, while "01" only hides the manager. A mode outside "01"
                        // to "07" keeps the defaults set just above. Modes "06" and "07" have the
                        // same effect.
                        switch (BidOpeningDisplayMode)
                        {
                            case "01":
                                lcManager.Visibility = Visibility.Collapsed;
                                break;
                            case "02":
                                lcQualityTarget.Visibility = Visibility.Collapsed;
                                lcManager.Label = "总监理工程师：";
                                lcDuration.Label = "服务期限：";
                                break;
                            case "03":
                                lcQualityTarget.Visibility = Visibility.Collapsed;
                                lcManager.Label = "项目负责人：";
                                lcDuration.Label = "服务期限：";
                                break;
                            case "04":
                                lcQualityTarget.Visibility = Visibility.Collapsed;
                                lcManager.Visibility = Visibility.Collapsed;
                                lcDuration.Label = "交货期：";
                                break;
                            case "05":
                                lcQualityTarget.Visibility = Visibility.Collapsed;
                                lcManager.Visibility = Visibility.Collapsed;
                                lcDuration.Label = "投标工期：";
                                break;
                            case "06":
                                lcQualityTarget.Visibility = Visibility.Collapsed;
                                lcManager.Visibility = Visibility.Collapsed;
                                lcDuration.Label = "服务期限：";
                                break;
                            case "07":
                                lcQualityTarget.Visibility = Visibility.Collapsed;
                                lcManager.Visibility = Visibility.Collapsed;
                                lcDuration.Label = "服务期限：";
                                break;
                        }
                    }
                    else
                    {
                        AppClient.ShowMsg(this,o.Content.Exception.Message);
                    }
                }
                else
                AppClient.ShowMsg(this,o.Exception.Message);

            });

        }


        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog and makes that call
            // return true.
            this.DialogResult = true;

        }

        private void btnCancle_Click(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false.
            this.Close();
        }

        private void btnSelect_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            SecectFile();
        }

    }
}
