using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace NavTreeView.Base
{
    /// <summary>
    /// A tree over typed items. Items holds the top-level items; subclasses give each item's key,
    /// children and parent. Every item is shown as a TreeViewItem (styled with TreeNodeStyle) whose
    /// Header and DataContext are the item. The tree is rebuilt when Items or a child collection
    /// that notifies changes, and the selection is kept by key.
    /// </summary>
    public abstract class TreeViewBase<T> : UserControl where T : class
    {
        private readonly TreeView tree = new TreeView();
        private readonly ObservableCollection<T> items = new ObservableCollection<T>();
        private readonly Dictionary<string, TreeViewItem> nodes = new Dictionary<string, TreeViewItem>();
        private readonly List<INotifyCollectionChanged> watched = new List<INotifyCollectionChanged>();
        private Style treeNodeStyle;
        private T selectedItem;

        protected TreeViewBase()
        {
            Content = tree;
            items.CollectionChanged += OnCollectionChanged;
            tree.SelectedItemChanged += OnTreeSelectedItemChanged;
        }

        public abstract string GetItemKey(T item);

        /// <summary>
        /// Children of an item; null or empty for a leaf.
        /// </summary>
        public abstract ICollection<T> GetChildItems(T parent);

        /// <summary>
        /// Parent of an item; null for a top-level item.
        /// </summary>
        public abstract T GetParentItem(T item);

        public ObservableCollection<T> Items
        {
            get { return items; }
        }

        public Style TreeNodeStyle
        {
            get { return treeNodeStyle; }
            set
            {
                treeNodeStyle = value;
                foreach (var node in nodes.Values)
                    node.Style = value;
            }
        }

        /// <summary>
        /// The selected item. Setting an item of the tree selects it and expands its parents;
        /// setting null clears the selection.
        /// </summary>
        public T SelectedItem
        {
            get { return selectedItem; }
            set
            {
                TreeViewItem node;
                if (value == null)
                {
                    node = tree.SelectedItem as TreeViewItem;
                    if (node != null)
                        node.IsSelected = false;
                }
                else if (nodes.TryGetValue(GetItemKey(value), out node))
                {
                    for (T parent = GetParentItem(value); parent != null; parent = GetParentItem(parent))
                    {
                        TreeViewItem parentNode;
                        if (nodes.TryGetValue(GetItemKey(parent), out parentNode))
                            parentNode.IsExpanded = true;
                    }
                    node.IsSelected = true;
                }
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            T selected = selectedItem;
            foreach (var collection in watched)
                collection.CollectionChanged -= OnCollectionChanged;
            watched.Clear();
            nodes.Clear();
            tree.Items.Clear();
            foreach (T item in items)
                tree.Items.Add(CreateNode(item));
            if (selected != null)
                SelectedItem = selected;
        }

        private TreeViewItem CreateNode(T item)
        {
            var node = new TreeViewItem { Header = item, DataContext = item };
            if (treeNodeStyle != null)
                node.Style = treeNodeStyle;
            nodes[GetItemKey(item)] = node;
            ICollection<T> children = GetChildItems(item);
            if (children != null)
            {
                var notify = children as INotifyCollectionChanged;
                if (notify != null)
                {
                    notify.CollectionChanged += OnCollectionChanged;
                    watched.Add(notify);
                }
                foreach (T child in children)
                    node.Items.Add(CreateNode(child));
            }
            return node;
        }

        private void OnTreeSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var node = e.NewValue as TreeViewItem;
            selectedItem = node == null ? null : node.Header as T;
        }
    }
}
