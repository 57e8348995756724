/*
 * A base user control finds the NavTree controls in its visual tree once loaded, gives them a
 * shared folder style and keeps a single selection across all of them. An enabled item picked with
 * the mouse clears the selection in the other trees and is passed to treeHelper.ShowPage. A click
 * that leaves no enabled selection puts the last enabled pick back in whichever tree holds it. The
 * constructor calls the virtual CreateTreeHelp, whose base body is empty, so treeHelper comes from
 * an override.
 */
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace NavTreeView.Model
{
    /// <summary>
    /// LeftContentBase
    /// </summary>
    public class LeftContentBase : Bid.Framework.Xpf.UserControlBase
    {
        #region field
        /// <summary>
        /// treehelper
        /// </summary>
        public NavTreeHelper treeHelper;

        /// <summary>
        /// Tree菜单样式
        /// </summary>
        private static ResourceDictionary TreeResources =Application.LoadComponent(new System.Uri("/Bid.Framework.Xpf;component/NavTreeView/Themes/TreeResources.xaml", System.UriKind.Relative)) as ResourceDictionary;

        /// <summary>
        /// TreeView列表
        /// </summary>
        private List<NavTree> list = new List<NavTree>();

        /// <summary>
        /// 鼠标点击选中项
        /// </summary>
        private NavTreeItem mouseSelectItem;
        #endregion

        #region constructor
        /// <summary>
        /// 构造函数
        /// </summary>
        public LeftContentBase()
        {
            // The dictionary sits in a static field, so it is loaded once and shared by every
            // instance; merging it here lets Resources["SimpleFolders"] resolve in LoadedComplete.
            Resources.MergedDictionaries.Add(TreeResources);
            Loaded += LoadedComplete;
            this.Width = 250;

            // A virtual call from a constructor runs the override before the derived constructor's
            // body, so the override can rely only on field initializers.
            CreateTreeHelp();
        }

        #endregion

        #region method

        /// <summary>
        /// 文件加载完成事件
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">RoutedEventArgs</param>
        public void LoadedComplete(object sender, RoutedEventArgs e)
        {
            // The visual tree is only populated once the control has loaded, so searching from the
            // constructor would find no trees. Loaded comes again after an unload, so the list is
            // found anew and each handler is attached once.
            list.Clear();
            FindNavTreeList(this, list);
            // With no NavTree found, nothing is styled and no margin is set, which also avoids
            // using the null that LastOrDefault would give.
            if(list.Count!=0)
            {
                foreach (var tempNav in list) //遍历List设置样式及事件
                {
                    tempNav.TreeNodeStyle = Resources["SimpleFolders"] as Style;
                    tempNav.PreviewMouseUp -= treeManager_PreviewMouseUp;
                    tempNav.PreviewMouseUp += treeManager_PreviewMouseUp;
                }
                //TreeView间距
                list.LastOrDefault().Margin = new Thickness(-5, -5, -5, -4);//调整导航TreeView的边距，错开四个
            }            
        }

        /// <summary>
        /// 求出所有的TreeView
        /// </summary>
        /// <param name="obj">DependencyObject</param>
        /// <param name="list">NavTree</param>
        private void FindNavTreeList(DependencyObject obj,List<NavTree> list)
        {
            //对树的进行递归，找到所有TreeView控件
            int childCount = VisualTreeHelper.GetChildrenCount(obj);
            for (int i = 0; i < childCount; i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);
                // The search stops at a NavTree, so a NavTree nested inside another is never
                // collected; every other child is searched recursively.
                if (child != null && child is NavTree)
                {
                    list.Add((NavTree)child);
                }
                else
                {
                    FindNavTreeList(child, list);
                }
            }
        }

        /// <summary>
        /// TreeViewItem选中
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">MouseButtonEventArgs</param>
        private void treeManager_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            var tree = sender as NavTree;
            // SelectedItem is null when the mouse-up selected nothing, such as a click on empty
            // space.
            var item = tree.SelectedItem;
            // A disabled item is treated like no selection and falls through to the restore
            // branch.
            if (item != null && item.Status!=Status.Disable)
            {
                //清空其他TreeView的选中项

                mouseSelectItem = item; //保留要选中的那个节点
                foreach(var i in list)
                {
                    // Only the clicked tree keeps its selection, so one item is selected across
                    // all trees.
                    if (!i.Equals(tree))
                        i.SelectedItem = null;
                }
                treeHelper.ShowPage(item);                
            }
            else
            {
                //未选中有效项时，恢复之前选中的节点并清空其他TreeView的选中项
                foreach (var i in list)
                {
                    // Before any enabled pick, mouseSelectItem is null and is compared against the
                    // tree items with ==.
                    if (GetChildrenItem(i.Items, mouseSelectItem))
                    {
                        i.SelectedItem = mouseSelectItem;
                        // The restoring tree keeps the item and every other tree is cleared; break
                        // stops after the first tree that holds it.
                        list.ForEach(delegate(NavTree o) { if (!o.Equals(i)) o.SelectedItem = null; });
                        break;
                    }
                }               
            }
        }

        /// <summary>
        /// 是否存在指定项
        /// </summary>
        /// <param name="items">TreeViewItem集合</param>
        /// <param name="targetItem">需要查找的项</param>
        /// <returns>bool</returns>
        private bool GetChildrenItem(IEnumerable<NavTreeItem> items,NavTreeItem targetItem)
        {
            // All items on this level are checked before any subtree, so a match near the top is
            // found without recursion.
            foreach (var item in items)
            {
                if (item == targetItem)
                    return true;
            }
            foreach (var item in items)
            {
                // Items whose SubList is null or empty are skipped, which also keeps the recursive
                // call off a null collection.
                if (item.SubList != null && item.SubList.Count > 0)
                {
                    if (GetChildrenItem(item.SubList, targetItem))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 创建TreeHelp组件
        /// </summary>
        public virtual void CreateTreeHelp()
        {

        }
        #endregion
    }
}
