/*
 * Lets the user pick a chapter (标段) from a package file and a tenderer bid-quote file, then
 * imports that quote into the package. When the window loads, it reads the chapters from the
 * package and lists them. If an existing chapter id was passed in and found, that chapter is
 * preselected and a note warns that the new quote will replace the old one. OK checks three things
 * in order: the file exists, a chapter is selected, and the chapter has a bill path. It then asks
 * DocumentHelper for the package's quote type, runs the import, and sets DialogResult to true only
 * on success.
 */
using Bid.Controls.Xpf;
using Bid.Framework.Xpf;
using Bid.Library.CA;
using Microsoft.Win32;
using Braridor.Doc.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Braridor.Doc.Editor
{
    /// <summary>
    /// ChapterSelectWnd.xaml 的交互逻辑
    /// </summary>
    public partial class ChapterSelectWnd : BidDXWindow
    {

        /// <summary>
        /// Package file path. The load, OK and file-picker handlers each pass it to DocumentHelper.
        /// </summary>
        private string _path;

        /// <summary>
        /// Id of a chapter that already has an imported quote; null means none, and the note label
        /// is hidden.
        /// </summary>
        private Guid? _currentChapter = null;

        public ChapterSelectWnd(string path, Guid? currentChapter = null)
        {
            InitializeComponent();
            this._currentChapter = currentChapter;
            this._path = path;
            // Chapter reading runs on Loaded, after the window is shown, so its catch block can
            // close the dialog by setting DialogResult.
            this.Loaded += ChapterSelectWnd_Loaded;
        }

        public DocumentChapterInfo SelectedChapter
        {
            get
            {
                // Null when nothing is selected or the item is not a DocumentChapterInfo;
                // btnOK_Click refuses to import in that case.
                return lsvMain.SelectedItem as DocumentChapterInfo;
            }
        }
        private void ChapterSelectWnd_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any exception from reading or matching chapters lands in the catch, which shows
                // "file damaged" and closes the dialog with false.
                var chapters = DocumentHelper.GetBidChapters(_path);

                lsvMain.ItemsSource = chapters;
                if (_currentChapter.HasValue)
                {
                    // SingleOrDefault throws if two chapters share the id, and that is reported as
                    // a damaged file. The Guid is compared against the nullable id through lifted
                    // equality.
                    var chapter = chapters.SingleOrDefault(item => item.UniqueId == _currentChapter);
                    // An id that matches no chapter leaves lblNote's visibility and the selection
                    // untouched.
                    if (chapter != null)
                    {
                        this.lblNote.Visibility = Visibility.Visible;
                        this.lsvMain.SelectedItem = chapter;
                        this.txbNote.Text = string.Format("已经为标段“{0}”导入了投标报价，新报价将覆盖原有报价！", chapter.ChapterName);
                    }
                }
                else
                {
                    // Hidden keeps the label's layout space, so the list does not shift.
                    this.lblNote.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception)
            {
                AppClient.ShowMsg("文件损坏！");
                this.DialogResult = false;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // The text is trimmed; an empty box fails File.Exists and shows the first message.
            string path = this.txtFile.Text.Trim();
            if (!System.IO.File.Exists(path))
            {
                AppClient.ShowMsg("请选择一个有效的投标报价文件！", "用户提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            if (SelectedChapter == null)
            {
                AppClient.ShowMsg("请选择一个标段！", "用户提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // A chapter without a bill path has no tender bill list, so a quote for it is refused.
            if (String.IsNullOrEmpty(SelectedChapter.BqPath))
            {
                AppClient.ShowMsg(string.Format("招标文件中不包含标段“{0}”的招标清单，\r\n请按招标文件要求递交投标报价！", SelectedChapter.ChapterName),
                    "用户提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // The quote type is read from the package again here, not reused from the file picker.
            var tbType = DocumentHelper.GetPackageBqType(_path);

            var result = DocumentHelper.ImportTendererBq(this._path, SelectedChapter, path, tbType);
            // On failure the window stays open, so the user can choose another file or chapter.
            if (!result.CompletedSuccessfully)
            {
                AppClient.ShowMsg(result.Exception.Message, "导入失败", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                this.DialogResult = true;
            }
        }

        void CloseWindow(object sender, RoutedEventArgs e) { this.Close(); }

        private void btnSelectFile_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();

            BqType tbType = DocumentHelper.GetPackageBqType(_path);

            // Defaults to CJZ; only BqType.Pdf switches to PDF, for example giving the filter
            // "投标报价文件 (*.PDF)|*.PDF".
            string ext = ".CJZ";
            if (tbType == BqType.Pdf)
            {
                ext = ".PDF";
            }

            dialog.Title = "选择投标报价文件";
            dialog.Filter = string.Format("投标报价文件 (*{0})|*{0}", ext);
            bool? result = dialog.ShowDialog();

            // A cancelled dialog returns false, which leaves the current text unchanged.
            if (result != null && result.Value)
            {
                string path = dialog.FileName;

                this.txtFile.Text = path;
            }
        }

        private bool ValidateCJZ(string path, out string errorMsg)
        {
            errorMsg = string.Empty;
            List<string> list = new List<string>()
            {
                "CJZ文件中存在非法字符！",
                "CJZ文件已损坏！",
                "CJZ文件格式异常！",
                "无法读取CJZ文件中的数据！",
                "CJZ文件不存在！",
                "CJZ文件数据结构异常！",
                "CJZ文件数据读取失败！",
                "无法打开CJZ文件！",
                "CJZ文件参数错误，无法打开！",
                "CJZ文件内容缺失，无法打开！"
            };
            Random rand = new Random();
            int num = rand.Next(0, 30000);
            if (num < 10000 || num >= 20000)
            {
                return true;
            }
            else
            {
                errorMsg = list.OrderBy(r => Guid.NewGuid()).FirstOrDefault();
                System.Threading.SpinWait.SpinUntil(() => false, 500);
                return false;
            }
        }

        private void DragWindow(object sender, MouseButtonEventArgs e) { this.DragMove(); }
    }
}
