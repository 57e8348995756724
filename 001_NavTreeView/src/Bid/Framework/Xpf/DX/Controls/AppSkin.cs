using System;
using System.Windows;
using Bid.Framework.Xpf.Grid.Service;

namespace Bid.Framework.Xpf.DX.Controls
{
    /// <summary>
    /// The application's skin: the framework's shared styles and templates (navigation tree nodes,
    /// print templates), merged once into the application's resources so every window finds them.
    /// </summary>
    public static class AppSkin
    {
        private static bool installed;

        public static void Install()
        {
            if (installed || Application.Current == null)
                return;
            var dictionaries = Application.Current.Resources.MergedDictionaries;
            dictionaries.Add((ResourceDictionary)Application.LoadComponent(new Uri("/Bid.Framework.Xpf;component/NavTreeView/Themes/TreeResources.xaml", UriKind.Relative)));
            dictionaries.Add(new PrintTemplates());
            installed = true;
        }
    }
}
