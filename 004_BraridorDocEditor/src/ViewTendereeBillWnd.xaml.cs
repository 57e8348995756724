/*
 * Window that lists the chapters of one bid package and lets the user view or export the bill of a
 * selected chapter. The package path passed to the constructor is stored and used by every action,
 * and the chapter list is fetched in the Loaded handler. Viewing and exporting both refuse when no
 * chapter is selected or when its ExistedBq is false. Export runs on a BackgroundWorker while a
 * progress bar is shown.
 */
namespace Braridor.Doc.Editor {
    
    /// <summary>
    /// ViewTendereeBillWnd
    /// </summary>
    public partial class ViewTendereeBillWnd : Bid.Controls.Xpf.BidDXWindow {
        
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
            // DragMove works only while the left mouse button is down, so this handler must be
            // attached to a left-button-down event.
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

                //导出
                var d =  new  Microsoft.Win32.SaveFileDialog();
                var bqType = Braridor.Doc.Helper.DocumentHelper.GetPackageBqType(_packetPath);
                // The target extension follows the package's bill format: Pdf gives ".PDF", and
                // every other format keeps ".CJZ".
                string ext = ".CJZ";
                if (bqType == Braridor.Doc.Helper.BqType.Pdf)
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
                            var result = Braridor.Doc.Helper.DocumentHelper.ExportFileFromBid(_packetPath, chap.BqPath, targetPath);
                            // A failed result is rethrown so the BackgroundWorker passes it to
                            // RunWorkerCompleted as eComplted.Error.
                            if (!result.CompletedSuccessfully) throw result.Exception;
                        };

                        // Runs after the export ends, whether it succeeded or failed, and hides
                        // the progress bar before reporting the outcome.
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
                // Shows the selected chapter's bill, found at BqPath inside this package.
                Braridor.Doc.Editor.BLL.BillCJZHelper.ShowZBBill(_packetPath, chap.BqPath, this.mc);
            }
        }
    }
}
