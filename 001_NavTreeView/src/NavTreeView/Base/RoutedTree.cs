/*
 * Declares a generic event handler whose arguments carry a class-typed tree item.
 */
namespace NavTreeView.Base
{
    public delegate void RoutedTreeItemEventHandler<T>(object sender, RoutedTreeItemEventArgs<T> e) where T : class;
}
