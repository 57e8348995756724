using System.Windows;

namespace NavTreeView.Base
{
    /// <summary>
    /// Event data of a typed tree event: the new item and the item before it.
    /// </summary>
    public class RoutedTreeItemEventArgs<T> : RoutedEventArgs where T : class
    {
        public RoutedTreeItemEventArgs(T newItem, T oldItem)
        {
            NewItem = newItem;
            OldItem = oldItem;
        }

        public T NewItem { get; private set; }

        public T OldItem { get; private set; }
    }
}
