using System.Windows;

namespace Bid.Framework.Xpf.Controls
{
    public static class ResourceHelper
    {
        /// <summary>
        /// Makes every editor under target read-only: each element of its logical tree that has a
        /// writable bool IsReadOnly property (a new one in a subclass too) gets true.
        /// </summary>
        public static void SetReadOnlyResource(FrameworkElement target)
        {
            SetReadOnly(target);
        }

        private static void SetReadOnly(DependencyObject element)
        {
            foreach (var property in element.GetType().GetProperties())
            {
                if (property.Name == "IsReadOnly" && property.CanWrite && property.PropertyType == typeof(bool))
                    property.SetValue(element, true, null);
            }
            foreach (object child in LogicalTreeHelper.GetChildren(element))
            {
                var d = child as DependencyObject;
                if (d != null)
                    SetReadOnly(d);
            }
        }
    }
}
