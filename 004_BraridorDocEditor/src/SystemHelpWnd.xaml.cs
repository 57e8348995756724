/*
 * Displays a PDF help file in an embedded viewer. The constructor sets up the viewer and keeps the
 * path. The file is opened only when the window loads, and a missing file is reported before the
 * window closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Bid.Framework.Xpf.DX;
using System.IO;
using System.Windows.Forms.Integration;
using System.Windows.Threading;
using Bid.Framework.Xpf;
using Bid.Framework.Xpf.DX.Controls;
using DevExpress.Xpf.Docking.VSNETStyle;

namespace Braridor.Doc.Editor
{
    /// <summary>
    /// SystemHelpWnd.xaml 的交互逻辑
    /// </summary>
    public partial class SystemHelpWnd : Bid.Controls.Xpf.BidDXWindow
    {
        /// <summary>
        /// Help file path from the constructor, read only when the window has loaded.
        /// </summary>
        private string path;

        public SystemHelpWnd(string path)
        {
            InitializeComponent();
            this.path = path;
            pdfAx.AddAboutLicense(Bid.Library.BidLicenses.XS_PDF_LicenseCode);
            pdfAx.InitSignature2(2);
            pdfAx.XS_API_SetLayeoutDesignMode("1");
            pdfAx.SetDocumentMode(2);
            pdfAx.ShowToolBarButton(0, false);
            pdfAx.ShowToolBarButton(1, false);
            pdfAx.ShowToolBarButton(2, false);
            pdfAx.ShowToolBarButton(42, false);
            pdfAx.ShowToolBarButton(37, false);
            pdfAx.ShowToolBarButton(35, false);
            pdfAx.ShowToolBarButton(28, false);
            pdfAx.ShowToolBarButton(33, false);
            pdfAx.ShowToolBarButton(34, false);
            // Bookmarks are shown only after a file has actually opened, in response to the
            // viewer's AfterOpenFile event.
            pdfAx.AfterOpenFile += delegate
            {
                pdfAx.ShowBookmark(true);
            };
            Loaded += HelpWnd_Loaded;
        }

        private void HelpWnd_Loaded(object sender, RoutedEventArgs e)
        {
            if (File.Exists(path))
            {
                // A failure while opening is reported as a damaged file, but unlike the
                // missing-file case the window stays open.
                try
                {
                    pdfAx.OpenFile(path, "");

                }
                catch (Exception)
                {

                    AppClient.ShowMsg(GetWindow(this), "文件已损坏！");
                }
            }
            else
            {

                AppClient.ShowMsg(GetWindow(this), "系统帮助文件丢失！找不到文件：" + this.path);
                // Closes the window after the message, since there is nothing to display.
                this.Close();
            }

        }
    }
}
