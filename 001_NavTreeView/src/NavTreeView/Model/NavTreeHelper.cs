/*
 * Opens and closes the pages of navigation tree items in the application's main content area.
 * ShowPage gets or creates an item's page from the helper's assembly and shows it. Items listed by
 * the last RefreshItems call are shown with a forced refresh once. ClosedPage and
 * ClosedSubItemPage close only pages that were already created.
 */
using Bid.Framework.Xpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;

namespace NavTreeView.Model
{
    public class NavTreeHelper
    {
        public Assembly assembly;

        /// <summary>
        /// Keyed by item id; true means the next ShowPage for that item passes the refresh flag.
        /// </summary>
        private Dictionary<Guid, bool> refreshPages = new Dictionary<Guid, bool>();

        public NavTreeHelper()
        { }
        public NavTreeHelper(Assembly assembly)
        {
            this.assembly = assembly;
        }
        /// <summary>
        /// 打开页面
        /// </summary>
        /// <param name="item"></param>
        public void ShowPage(NavTreeItem item)
        {
            PageBase page = item.GetPage(assembly);
            if (page != null)
            {
                page.Options.Header = item.Text;
                // The ContainsKey check covers unmarked items, and the flag is cleared afterwards,
                // so only the first show after RefreshItems refreshes.
                if (refreshPages.ContainsKey(item.Id) && refreshPages[item.Id])
                {
                    AppClient.MainContent.ShowPage(page, true);
                    refreshPages[item.Id] = false;
                }
                else
                    AppClient.MainContent.ShowPage(page);
            }
        }
        /// <summary>
        /// 关闭子菜单页面
        /// </summary>
        /// <param name="item"></param>
        public void ClosedSubItemPage(NavTreeItem item)
        {
            // Only direct children are closed; deeper descendants keep their pages.
            foreach (NavTreeItem info in item.SubList)
            {
                ClosedPage(info);
            }
        }
        /// <summary>
        /// 关闭指定的菜单页面
        /// </summary>
        /// <param name="item"></param>
        public void ClosedPage(NavTreeItem item)
        {
            if (item.Getpage() != null)
            {
                AppClient.MainContent.ClosePage(item.Getpage());
            }
        }
        /// <summary>
        /// 选中后刷新项窗口数据
        /// </summary>
        /// <param name="refreshList"></param>
        public void RefreshItems(ObservableCollection<NavTreeItem> refreshList)
        {
            // Replaces the whole map, so marks from an earlier call that were never used are
            // dropped; a repeated id in the list makes Add throw.
            refreshPages = new Dictionary<Guid, bool>();
            foreach (NavTreeItem item in refreshList)
            {
                refreshPages.Add(item.Id, true);
            }
        }
    }
}
