#pragma warning disable 1591

namespace Braridor.Doc.Editor {
    
    
    /// <summary>
    /// LawDocumentWnd
    /// </summary>
    public class LawDocumentWnd : Bid.Controls.Xpf.BidDXWindow, System.Windows.Markup.IComponentConnector {
        
        
        #line 34 "..\..\..\..\系统帮助\LawDocumentWnd.xaml"
        internal DevExpress.Xpf.Docking.LayoutPanel contentsPanel;
        
        #line default
        #line hidden
        
        
        #line 82 "..\..\..\..\系统帮助\LawDocumentWnd.xaml"
        internal System.Windows.Controls.ListView tv;
        
        #line default
        #line hidden
        
        
        #line 133 "..\..\..\..\系统帮助\LawDocumentWnd.xaml"
        internal AxXSPDFComSDKEpUDLib.AxActiveX pdfAx;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;

        private string _currentFile = "";

        public LawDocumentWnd(System.Collections.Generic.List<文件信息> files)
        {
            this.InitializeComponent();
            this.files = files;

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
            this.pdfAx.AfterOpenFile += (o, e) => {
                this.pdfAx.ShowBookmark(false);
            };

            this.Loaded += ReferenceWnd_Loaded;
        }

        private System.Collections.Generic.List<Braridor.Doc.Editor.文件信息> files;

        private void ReferenceWnd_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            this.tv.ItemsSource = files;
            tv.SelectedIndex = 0;
        }

        private void tv_SelectedItemChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

            var select = tv.SelectedItem as 文件信息;

            if (select != null)
            {
                string filename = select.文件路径.ToString(); ;

                if (System.IO.File.Exists(filename))
                {
                    if (filename != _currentFile)
                    {
                        _currentFile = filename;
                        try
                        {
                            pdfAx.OpenFile(filename, "");
                           
                        }
                        catch (System.Exception)
                        {
                            Bid.Framework.Xpf.AppClient.ShowMsg(this, $"文件已损坏！");
                        }
                    }
                }
                else
                {
                    Bid.Framework.Xpf.AppClient.ShowMsg(this, $"文件丢失！找不到文件" + filename);
                }
            }

        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Braridor.Doc.Editor;component/%e7%b3%bb%e7%bb%9f%e5%b8%ae%e5%8a%a9/lawdocumentwnd.xaml" +
                    "", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\系统帮助\LawDocumentWnd.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.contentsPanel = ((DevExpress.Xpf.Docking.LayoutPanel)(target));
            return;
            case 2:
            this.tv = ((System.Windows.Controls.ListView)(target));
            
            #line 70 "..\..\..\..\系统帮助\LawDocumentWnd.xaml"
            this.tv.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.tv_SelectedItemChanged);
            
            #line default
            #line hidden
            return;
            case 3:
            this.pdfAx = ((AxXSPDFComSDKEpUDLib.AxActiveX)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
