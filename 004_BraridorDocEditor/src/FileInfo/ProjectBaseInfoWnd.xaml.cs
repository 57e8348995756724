/*
 * Window that shows the engineering information of a general bid file; pagePInfo loads it from the
 * package path passed to the constructor.
 */
using System.Windows;

namespace Braridor.Doc.Editor.FileInfo
{
    /// <summary>
    /// 查看通用投标文件的工程信息
    /// </summary>
    public partial class ProjectBaseInfoWnd : Bid.Controls.Xpf.BidDXWindow
    {
        public ProjectBaseInfoWnd(string packagePath)
        {
            InitializeComponent();
            pagePInfo.LoadData(packagePath);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
