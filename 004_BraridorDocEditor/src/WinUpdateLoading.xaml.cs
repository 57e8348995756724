/*
 * Window shown while checking for a software update. When created with isShowDialog true, its
 * Loaded handler calls UpdateSoft. The parameterless constructor leaves that flag false, so Loaded
 * does nothing. isNeedUpdate starts false and can only be set inside the window; isAutoClose is a
 * public flag that callers set.
 */
namespace Braridor.Doc.Editor {
    
    /// <summary>
    /// WinUpdateLoading
    /// </summary>
    public partial class WinUpdateLoading : System.Windows.Window {
        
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
    }
}
