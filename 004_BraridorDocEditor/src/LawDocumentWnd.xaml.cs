/*
 * Shows a list of law files and displays the selected one in an embedded PDF viewer control. The
 * constructor configures the viewer first. The Loaded handler then fills the list and selects the
 * first item, which fires the selection handler that opens that file. _currentFile holds the last
 * path handed to the viewer, so selecting the same entry again does not reload it.
 */
namespace Braridor.Doc.Editor {
    
    /// <summary>
    /// LawDocumentWnd
    /// </summary>
    public partial class LawDocumentWnd : Bid.Controls.Xpf.BidDXWindow {
        
        private string _currentFile = "";

        public LawDocumentWnd(System.Collections.Generic.List<文件信息> files)
        {
            this.InitializeComponent();
            this.files = files;

            // Viewer setup uses the licence code from appSettings, then hides nine toolbar buttons
            // by index.
            this.pdfAx.AddAboutLicense(Bid.Library.BidLicenses.XS_PDF_LicenseCode);
            this.pdfAx.InitSignature2(2);
            this.pdfAx.XS_API_SetLayeoutDesignMode("1");
            this.pdfAx.SetDocumentMode(2);
            this.pdfAx.ShowToolBarButton(0, false);
            this.pdfAx.ShowToolBarButton(1, false);
            this.pdfAx.ShowToolBarButton(2, false);
            this.pdfAx.ShowToolBarButton(42, false);
            this.pdfAx.ShowToolBarButton(37, false);
            this.pdfAx.ShowToolBarButton(35, false);
            this.pdfAx.ShowToolBarButton(28, false);
            this.pdfAx.ShowToolBarButton(33, false);
            this.pdfAx.ShowToolBarButton(34, false);
            // Runs after each opened file, so the bookmark pane stays hidden for every document.
            this.pdfAx.AfterOpenFile += (o, e) => {
                this.pdfAx.ShowBookmark(false);
            };

            this.Loaded += ReferenceWnd_Loaded;
        }

        private System.Collections.Generic.List<Braridor.Doc.Editor.文件信息> files;

        private void ReferenceWnd_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            this.tv.ItemsSource = files;
            // Selecting index 0 raises tv_SelectedItemChanged, which opens the first file.
            tv.SelectedIndex = 0;
        }

        private void tv_SelectedItemChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

            var select = tv.SelectedItem as 文件信息;

            if (select != null)
            {
                string filename = select.文件路径.ToString();

                if (System.IO.File.Exists(filename))
                {
                    if (filename != _currentFile)
                    {
                        // The path is recorded before opening, so selecting the same file again
                        // after a failed open does not retry it.
                        _currentFile = filename;
                        try
                        {
                            pdfAx.OpenFile(filename, "");
                           
                        }
                        catch (System.Exception)
                        {
                            Bid.Framework.Xpf.AppClient.ShowMsg(this, "文件已损坏！");
                        }
                    }
                }
                else
                {
                    // A path that no longer exists leaves _currentFile unchanged and reports the
                    // missing path.
                    Bid.Framework.Xpf.AppClient.ShowMsg(this, "文件丢失！找不到文件" + filename);
                }
            }

        }
    }
}
