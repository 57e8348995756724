/*
 * Window that shows a file path and the tenderee's section list; callers set both write-only
 * properties after construction.
 */
using System.Windows;

namespace Braridor.Doc.Editor.FileInfo
{
    /// <summary>
    /// 工程信息：文件路径和招标人提供的标段信息
    /// </summary>
    public partial class ProjectInfoWin : Bid.Controls.Xpf.BidDXWindow
    {
        public ProjectInfoWin()
        {
            InitializeComponent();
        }

        public string FilePath
        {
            set { txtFilePath.Text = value; }
        }

        /// <summary>
        /// 招标人的文件数据（FileOperate.GetDocumentDataOption 的结果），列出其标段
        /// </summary>
        public object OwnerTendereeInfo
        {
            // The window's XAML bindings read from the DataContext, so assigning the data object
            // fills the section list.
            set { DataContext = value; }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
