#pragma warning disable 1591

namespace Braridor.Doc.Editor {
    
    
    /// <summary>
    /// WinUpdateLoading
    /// </summary>
    public class WinUpdateLoading : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        
        #line 25 "..\..\..\WinUpdateLoading.xaml"
        internal System.Windows.Controls.Button ButtonClose;
        
        #line default
        #line hidden
        
        
        #line 33 "..\..\..\WinUpdateLoading.xaml"
        internal System.Windows.Controls.ProgressBar progressBar1;
        
        #line default
        #line hidden
        
        
        #line 36 "..\..\..\WinUpdateLoading.xaml"
        internal System.Windows.Controls.TextBox testBoxTitle;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;

        /// <summary>
        /// 是否需要升级
        /// </summary>
        public bool isNeedUpdate { get; private set; }
        private bool _isShowDia = false;
        private bool isCanConnectServer = false;
        /// <summary>
        /// 此窗口打开后，是否需要自动关闭，
        /// </summary>
        public bool isAutoClose = false;
        public WinUpdateLoading()
        {
            isNeedUpdate = false;
            _isShowDia = false;
            this.InitializeComponent();
        }

        public WinUpdateLoading(bool isShowDialog)
        {
            isNeedUpdate = false;
            _isShowDia = isShowDialog;
            this.InitializeComponent();
        }

        private void CloseWindow(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (_isShowDia)
                UpdateSoft();
        }

        private void UpdateSoft()
        {
        }


        private void Window_Closed(object sender, System.EventArgs e)
        {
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
            System.Uri resourceLocater = new System.Uri("/Braridor.Doc.Editor;component/winupdateloading.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            ((WinUpdateLoading)(target)).Loaded += new System.Windows.RoutedEventHandler(this.Window_Loaded);
            ((WinUpdateLoading)(target)).Closed += new System.EventHandler(this.Window_Closed);
            return;
            case 2:
            this.ButtonClose = ((System.Windows.Controls.Button)(target));
            this.ButtonClose.Click += new System.Windows.RoutedEventHandler(this.CloseWindow);
            return;
            case 3:
            this.progressBar1 = ((System.Windows.Controls.ProgressBar)(target));
            return;
            case 4:
            this.testBoxTitle = ((System.Windows.Controls.TextBox)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
