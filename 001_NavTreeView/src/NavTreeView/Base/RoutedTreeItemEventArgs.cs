using System.Windows;

namespace NavTreeView.Base
{
    /// <summary>
    /// Event data of a typed tree event (RoutedTreeItemEventHandler); no tree raises one.
    /// </summary>
    public class RoutedTreeItemEventArgs<T> : RoutedEventArgs where T : class
    {
    }
}
