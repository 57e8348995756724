/*
 * User control for the file tools panel. Most of its buttons open a modal window owned by the
 * window that hosts this control, for encrypting, checking encryption or signatures, signing and
 * reading receipts. Encrypting needs a logged-in user and shows LoginDialog first when there is
 * none. BtnFileSign_Click sends a chosen file by its extension: PDFs open in PdfSignatureWindow,
 * and other files go to MainEntry, which the host must set first.
 */
using Bid.Framework.Xpf;
using Bid.Library;
using Bid.Library.CA;
using Microsoft.Win32;
using Braridor.Doc.Base;
using Braridor.Doc.Editor.FileTools;
using Braridor.Doc.FileOperate;
using System;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Controls;

namespace Braridor.Doc.Editor
{
    /// <summary>
    /// Interaction logic for FileTool.xaml
    /// </summary>
    public partial class FileTool : UserControl
    {
        /// <summary>
        /// Set from outside. Only BtnFileSign_Click uses it, and when it is null a selected non-PDF
        /// file is ignored.
        /// </summary>
        public MainEntry MainEntry { get; set; }

        public FileTool()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Hides the page that raised the exit event and shows SelectPage again; the sender must be
        /// a UserControl.
        /// </summary>
        private void EncryptDYPage_ClickExitEvent(object sender, EventArgs e)
        {
            (sender as UserControl).Visibility = Visibility.Collapsed;
            this.SelectPage.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Does the same as EncryptDYPage_ClickExitEvent, for the other pages' exit events.
        /// </summary>
        private void Page_ClickExitEvent(object sender, EventArgs e)
        {
            (sender as UserControl).Visibility = Visibility.Collapsed;
            this.SelectPage.Visibility = Visibility.Visible;
        }

        #region 加密数字档案操作
        private void Encrypt_Click(object sender, RoutedEventArgs e)
        {
            // The login dialog is modal, so the second check runs after it closes. That check
            // stops here if the user still is not logged in, for example after cancelling.
            if (!AppClient.User.IsLogined)
            {
                LoginDialog loginDialog = new LoginDialog();
                loginDialog.Owner = Window.GetWindow(this);
                loginDialog.ShowDialog();
            }
            if (!AppClient.User.IsLogined)
            {
                return;
            }
            InitEcryptPage();
        }

        /// <summary>
        /// 初始页面加载
        /// </summary>
        public void InitEcryptPage(string SourcePath = "")
        {
            // Public so other code can open the encrypt window with a source path; Encrypt_Click
            // passes the default empty string.
            Braridor.Doc.Editor.FileTools.EncryptPage window = new Braridor.Doc.Editor.FileTools.EncryptPage(SourcePath);
            window.Owner = Window.GetWindow(this);
            window.ShowDialog();
        }

        private void AllPageCollapsed()
        {
        }
        #endregion

        #region 验证加密
        private void ValidateEncrypt_Click(object sender, RoutedEventArgs e)
        {
            Braridor.Doc.Editor.FileTools.ValidateEncryptPage window = new  Braridor.Doc.Editor.FileTools.ValidateEncryptPage();
            window.Owner = Window.GetWindow(this);
            window.ShowDialog();
        }

        private void InitValidateEncryptPage()
        {
        }
        #endregion
        #region 验证签名
        private void ValidateSign_Click(object sender, RoutedEventArgs e)
        {
            Braridor.Doc.Editor.FileTools.ValidateSignPage window = new FileTools.ValidateSignPage();
            window.Owner = Window.GetWindow(this);
            window.ShowDialog();
        }

        private void InitValidateSignPage()
        {
            this.SelectPage.Visibility = System.Windows.Visibility.Collapsed;
        }
        #endregion

        #region
        private void Sign_Click(object sender, RoutedEventArgs e)
        {
            var window = new FileTools.SignPage();
            window.Owner = Window.GetWindow(this);
            window.ShowDialog();
        }

        private void InitSignPage()
        {
        }
        #endregion

        #region
        private void KeyDec_Click(object sender, RoutedEventArgs e)
        {
            InitKeyDecPage();
        }

        private void InitKeyDecPage()
        {
        }
        #endregion
        #region
        private void OpenBid_Click(object sender, RoutedEventArgs e)
        {
            InitOpenBidPage();
        }

        private void InitOpenBidPage()
        {
        }

        #endregion

        #region  读取回执
        private void btnReadLetter_Click(object sender, RoutedEventArgs e)
        {
            var window = new BidLetterInfoReadWnd();
            window.ShowDialog();
        }

        #endregion

        private void BtnFileSign_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFiles = new OpenFileDialog();
            openFiles.Filter = "投标文件/pdf文件|*.tbid;*.pdf";
            // ShowDialog returns a nullable bool, and only an explicit true goes on.
            bool? rs = openFiles.ShowDialog();
            if (rs.HasValue && rs.Value)
            {
                string filePath = openFiles.FileName;
                // The compare ignores case, so ".PDF" also opens the PDF window. Every other
                // extension, normally .tbid from the filter, goes to MainEntry.
                if(string.Compare(Path.GetExtension(filePath), ".pdf", true) == 0)
                {
                    PdfSignatureWindow wnd = new PdfSignatureWindow(filePath);
                    wnd.ShowDialog();

                } else
                {
                    if(MainEntry != null)
                    {
                        MainEntry.tabControl.SelectedIndex = 2;
                        MainEntry.OpenZTBidFileView(filePath, Braridor.Doc.Helper.EnumFileType.BiaoSheng);
                    }
                }
            }
        }
    }
}
