/*
 * Base of the tender and bid data file views. OpenFile loads the package's project data and data
 * type, fills the opening list view from the subclass's list, then calls OnOpened so the subclass
 * can fill its own parts. Subclasses choose the list and the ListView through the abstract
 * members. Button handlers either raise the new-file and open-file events for the host or open the
 * edit dialog for the selected opening list item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Bid.Framework.Xpf;
using Braridor.Doc.Editor.BLL.Helper;
using Braridor.Doc.Editor.Controls;
using Braridor.Doc.Helper;
using Braridor.Doc.Model;

namespace Braridor.Doc.Editor
{
    /// <summary>
    /// 招标/投标数据文件编辑视图的共同部分：显示包内的招标项目数据，编辑开标一览表
    /// </summary>
    public abstract class PackageFileContent : UserControl
    {
        public event CommonFileContent.btnClickedHandler NewFileClicked;
        public event CommonFileContent.btnClickedHandler OpenFileClicked;

        /// <summary>
        /// 请宿主打开另一个文件
        /// </summary>
        public Action<string> OpenPackage;

        /// <summary>
        /// Set only by OpenFile; the subclasses' OpenList and OnOpened read it, so they depend on
        /// OpenFile having run first.
        /// </summary>
        protected 招标项目 Data { get; private set; }

        protected PakcageDataType DataType { get; private set; }

        /// <summary>
        /// 本视图编辑的开标一览表（招标工程或投标工程的）
        /// </summary>
        protected abstract List<开标一览表明细> OpenList { get; }

        /// <summary>
        /// 显示开标一览表的列表
        /// </summary>
        protected abstract ListView OpenListView { get; }

        public void OpenFile(string packagePath)
        {
            Data = TenderProjectHelper.Load(packagePath);
            DataType = DocumentHelper.GetPakcageDataType(packagePath);
            // Items are wrapped in view objects sorted by 序号; OrderBy leaves the order of the
            // package's own list unchanged.
            OpenListView.ItemsSource = OpenList.OrderBy(item => item.序号).Select(item => new OpenListItemViewInfo(item)).ToList();
            OnOpened();
        }

        protected abstract void OnOpened();

        protected void EditOpenListItem()
        {
            var item = OpenListView.SelectedItem as OpenListItemViewInfo;
            if (item == null)
            {
                AppClient.ShowMsg(Window.GetWindow(this), "请选择一个开标一览表项！");
                return;
            }
            var wnd = new OpenListDataEditWnd(item, DataType) { Owner = Window.GetWindow(this) };
            wnd.ShowDialog();
            // Refresh redraws the rows so that changes made in the dialog through the wrapper are
            // shown.
            OpenListView.Items.Refresh();
        }

        protected void NewFile_Click(object sender, RoutedEventArgs e)
        {
            if (NewFileClicked != null)
                NewFileClicked();
        }

        protected void FileOpen_Click(object sender, RoutedEventArgs e)
        {
            if (OpenFileClicked != null)
                OpenFileClicked();
        }

        protected void Edit_Click(object sender, RoutedEventArgs e)
        {
            EditOpenListItem();
        }
    }
}
