/*
 * Window that shows one PDF in the hosted pdfAx control so it can be signed. The constructor only
 * stores the path; the control is set up when the window's Loaded event fires. Setup adds the
 * license first, then the signature and display settings, hides some toolbar buttons, attaches the
 * handlers and finally opens the file.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Bid.Library;
using Bid.Framework.Xpf;

namespace Braridor.Doc.Editor
{
    /// <summary>
    /// Interaction logic for PdfSignatureWindow.xaml
    /// </summary>
    public partial class PdfSignatureWindow : Bid.Controls.Xpf.BidDXWindow
    {
        private string filePath;

        public PdfSignatureWindow(string filePath)
        {
            InitializeComponent();

            this.filePath = filePath;

            this.Loaded += (o, e) => InitPdfAxControl();
        }

        private void InitPdfAxControl()
        {
            this.pdfAx.AddAboutLicense(BidLicenses.XS_PDF_LicenseCode);

            this.pdfAx.InitSignature2(2);
            this.pdfAx.XS_API_SetLayeoutDesignMode("1");
            this.pdfAx.SetDocumentMode(2);
            this.pdfAx.ShowToolBarButton(1, false);
            this.pdfAx.ShowToolBarButton(2, false);
            this.pdfAx.ShowToolBarButton(42, false);
            this.pdfAx.ShowToolBarButton(37, false);
            this.pdfAx.ShowToolBarButton(35, false);
            this.pdfAx.ShowToolBarButton(28, false);
            this.pdfAx.ShowToolBarButton(34, false);
            // The handlers are attached before OpenFile, so they are in place whenever the control
            // raises them.
            this.pdfAx.AfterOpenFile += PdfAx_AfterOpenFile;
            this.pdfAx.AfterSignPDF += PdfAx_AfterSignPDF;
            var result = this.pdfAx.OpenFile(filePath, "");
            // A failed open only shows a message, and the window stays open with no document.
            if (!result)
                AppClient.ShowMsg("打开文件失败！");
        }

        private void PdfAx_AfterOpenFile(object sender, EventArgs e)
        {
            this.pdfAx.ShowBookmark(true);
            this.pdfAx.EnableDeleteSign(true);
        }

        /// <summary>
        /// Repeats the two calls made after opening, so bookmarks and signature deletion stay
        /// enabled after each signing.
        /// </summary>
        private void PdfAx_AfterSignPDF(object sender, EventArgs e)
        {
            this.pdfAx.ShowBookmark(true);
            this.pdfAx.EnableDeleteSign(true);
        }
    }
}
