/*
 * A navigation tree node that records which page type it opens and caches that page once it is
 * created. GetPage builds the page by reflection on its first successful call. It searches the
 * item's own assembly if one is set, otherwise the assembly passed in, and returns the same
 * instance afterwards. Getpage and Setpage read or replace the cached page without creating one.
 */
using System;
using System.Collections.ObjectModel;
using Bid.Framework.Xpf;
using System.Reflection;

namespace NavTreeView.Model
{
    public class NavTreeItem
    {
        /// <summary>
        /// Nothing here sets Parent when an item is added to SubList, so callers must link both
        /// sides.
        /// </summary>
        private NavTreeItem parent;
        private ObservableCollection<NavTreeItem> subList = new ObservableCollection<NavTreeItem>();
        private string text = string.Empty; //文本信息
        private int status = 1;//状态信息
        private Type pageType = null;//页面类型
        private bool hasParameter = false;//生成实例时有无参数
        private Object[] parameters = null;
        private PageBase page = null;
        /// <summary>
        /// When non-null, this takes precedence over the assembly argument of GetPage.
        /// </summary>
        public Assembly assembly;
        private Guid id;

        public NavTreeItem()
        {
            // A fresh id per item; NavTreeHelper uses it as the key for refresh marks.
            Id = Guid.NewGuid();
        }
        public NavTreeItem(Guid id)
        {
            this.Id = id;
        }

        #region 属性
        public Guid Id
        {
            get { return id; }
            set { this.id = value; }
        }
        public ObservableCollection<NavTreeItem> SubList
        {
            get { return subList; }
            set { subList = value; }
        }
        public NavTreeItem Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }
        public int Status
        {
            get { return status; }
            set { status = value; }
        }
        public Type PageType
        {
            get { return pageType; }
            set { pageType = value; }
        }
        public bool HasParameter
        {
            get { return hasParameter; }
            set { hasParameter = value; }
        }
        public Object[] Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }
        #endregion
        /// <summary>
        /// 获取页面信息
        /// </summary>
        /// <returns></returns>
        public PageBase GetPage(Assembly assembly)
        {
            Assembly assemb;
            if (this.assembly != null)
            {
                assemb = this.assembly;
            }
            else
            {
                assemb = assembly;
            }
            // Creation happens once: later changes to PageType or Parameters do not rebuild a
            // cached page. With no PageType and no cache, the result is null.
            if (page == null && PageType!=null)
            {
                if (hasParameter)
                {
                    // The type is looked up by full name, case-insensitively, in the chosen
                    // assembly, and a constructor matching the Parameters is used; PageType itself
                    // only supplies the name.
                    page = (PageBase)assemb.CreateInstance(PageType.FullName, true, System.Reflection.BindingFlags.CreateInstance, null, Parameters, null, null);
                }
                else
                    page = (PageBase)assemb.CreateInstance(PageType.FullName);
            }

            return page;
        }
        /// <summary>
        /// 获得页面信息
        /// </summary>
        /// <returns></returns>
        public PageBase Getpage()
        {
            return page;
        }
        /// <summary>
        /// Replacing the cache with null makes the next GetPage create a new instance.
        /// </summary>
        public void Setpage(PageBase page)
        {            
            this.page = page;
        }
    }
}
