#pragma warning disable 1591

namespace Braridor.Doc.Editor {
    
    
    /// <summary>
    /// ViewTendereeBillWnd
    /// </summary>
    public class ViewTendereeBillWnd : Bid.Controls.Xpf.BidDXWindow, System.Windows.Markup.IComponentConnector {
        
        
        #line 38 "..\..\..\ViewTendereeBill\ViewTendereeBillWnd.xaml"
        internal Bid.Controls.Xpf.BidModuleControl mc;
        
        #line default
        #line hidden
        
        
        #line 69 "..\..\..\ViewTendereeBill\ViewTendereeBillWnd.xaml"
        internal System.Windows.Controls.ListView mainList;
        
        #line default
        #line hidden
        
        
        #line 142 "..\..\..\ViewTendereeBill\ViewTendereeBillWnd.xaml"
        internal System.Windows.Controls.Button btnView;
        
        #line default
        #line hidden
        
        
        #line 155 "..\..\..\ViewTendereeBill\ViewTendereeBillWnd.xaml"
        internal System.Windows.Controls.StackPanel loopProcessbar;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;

        private string _packetPath = "";


        public ViewTendereeBillWnd(string packetPath)
        {
            _packetPath = packetPath;
            this.InitializeComponent();
            this.Loaded += new System.Windows.RoutedEventHandler(ViewTendereeBillWnd_Loaded);

        }

        private void ViewTendereeBillWnd_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {

            var chapters = Braridor.Doc.Helper.DocumentHelper.GetBidChapters(_packetPath);
            mainList.ItemsSource = chapters;
        }

        public void DragWindow(object sender, System.Windows.Input.MouseButtonEventArgs args)
        {
            this.DragMove();
        }

        public void CloseWindow(object sender, System.Windows.RoutedEventArgs args)
        {
            this.Close();
        }

        private void linkExport_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var chap = this.mainList.SelectedItem as Braridor.Doc.Helper.DocumentChapterInfo;
            if(chap == null)
            {
                Bid.Framework.Xpf.AppClient.ShowMsg(this, "请选择一个要查看标段！", "提示", System.Windows.MessageBoxButton.OK);
            }
            else if (!chap.ExistedBq)
            {
                Bid.Framework.Xpf.AppClient.ShowMsg(this, "尚未导入清单！", "提示", System.Windows.MessageBoxButton.OK);
            }
            else
            {

                var oldPath = chap.BqPath;
                //导出
                var d =  new  Microsoft.Win32.SaveFileDialog();
                var bqType = Braridor.Doc.Helper.DocumentHelper.GetPackageBqType(_packetPath);
                string ext = ".CJZ";
                if (bqType == Braridor.Doc.Helper.BqType.pdf)
                {
                    ext = ".PDF";
                }

                d.DefaultExt = ext;
                d.Filter = $"招标控制价文件|*{ext}";
                if(d.ShowDialog() == true)
                {
                    var targetPath = d.FileName;

                    this.loopProcessbar.Visibility = System.Windows.Visibility.Visible;

                    using (var bw = new System.ComponentModel.BackgroundWorker())
                    {
                        bw.DoWork += (o, eDo) => {
                            Braridor.Doc.Helper.DocumentHelper.ExportFileFromBid(_packetPath, chap.BqPath, targetPath);
                        };

                        bw.RunWorkerCompleted += (o, eComplted) => 
                        {
                            this.loopProcessbar.Visibility = System.Windows.Visibility.Hidden;
                            if (eComplted.Error != null)
                            {
                                Bid.Framework.Xpf.AppClient.ShowMsg("导出失败：" + eComplted.Error.Message);
                            }
                            else Bid.Framework.Xpf.AppClient.ShowMsg("操作成功！");
                        };

                        bw.RunWorkerAsync();
                    }

                   

                }
                
            }
        }

        private void btnView_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var chap = this.mainList.SelectedItem as Braridor.Doc.Helper.DocumentChapterInfo;
            if (chap == null)
            {
                Bid.Framework.Xpf.AppClient.ShowMsg(this, "请选择一个要查看标段！", "提示", System.Windows.MessageBoxButton.OK);
            }
            else if (!chap.ExistedBq)
            {
                Bid.Framework.Xpf.AppClient.ShowMsg(this, "尚未导入清单！", "提示", System.Windows.MessageBoxButton.OK);
            }
            else
            {
                Braridor.Doc.Editor.BLL.BillCJZHelper.ShowZBBill(_packetPath, chap.BqPath, this.mc);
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
            System.Uri resourceLocater = new System.Uri("/Braridor.Doc.Editor;component/viewtendereebillwnd.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\ViewTendereeBill\ViewTendereeBillWnd.xaml"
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
            
            #line 4 "..\..\..\ViewTendereeBill\ViewTendereeBillWnd.xaml"
            ((ViewTendereeBillWnd)(target)).MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.DragWindow);
            
            #line default
            #line hidden
            return;
            case 2:
            this.mc = ((Bid.Controls.Xpf.BidModuleControl)(target));
            return;
            case 3:
            this.mainList = ((System.Windows.Controls.ListView)(target));
            return;
            case 4:
            this.btnView = ((System.Windows.Controls.Button)(target));
            
            #line 142 "..\..\..\ViewTendereeBill\ViewTendereeBillWnd.xaml"
            this.btnView.Click += new System.Windows.RoutedEventHandler(this.btnView_Click);
            
            #line default
            #line hidden
            return;
            case 5:
            
            #line 144 "..\..\..\ViewTendereeBill\ViewTendereeBillWnd.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.linkExport_Click);
            
            #line default
            #line hidden
            return;
            case 6:
            this.loopProcessbar = ((System.Windows.Controls.StackPanel)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
