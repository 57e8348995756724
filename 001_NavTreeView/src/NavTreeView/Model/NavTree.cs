using System.Collections.Generic;
using NavTreeView.Base;

namespace NavTreeView.Model
{
    /// <summary>
    /// NavTree
    /// </summary>
    public class NavTree : TreeViewBase<NavTreeItem>
    {
        /// <summary>
        /// 获取树项的Key
        /// </summary>
        /// <param name="item">节点项</param>
        /// <returns>Key</returns>
        public override string GetItemKey(NavTreeItem item)
        {
            // The key is the node Id as text, so two nodes with equal Ids share a key.
            return item.Id.ToString();
        }

        /// <summary>
        /// 获取树节点的子节点
        /// </summary>
        /// <param name="parent">父节点</param>
        /// <returns>子节点</returns>
        public override ICollection<NavTreeItem> GetChildItems(NavTreeItem parent)
        {
            // May return null; callers treat a null or empty SubList as a leaf.
            return parent.SubList;
        }

        /// <summary>
        /// 获取树节点的父节点
        /// </summary>
        /// <param name="item">节点</param>
        /// <returns>父节点</returns>
        public override NavTreeItem GetParentItem(NavTreeItem item)
        {
            // Top-level nodes are expected to have a null Parent.
            return item.Parent;
        }
    }
}
