using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Bid.Framework.Xpf.DX.Controls
{
    /// <summary>
    /// The application's skin: the framework's shared form styles, merged once into the application's
    /// resources so every window finds them.
    /// </summary>
    public static class AppSkin
    {
        private static bool installed;

        public static void Install()
        {
            if (installed || Application.Current == null)
                return;
            Application.Current.Resources.MergedDictionaries.Add(FormStyles());
            installed = true;
        }

        /// <summary>
        /// The keyed styles that data-entry screens look up by name: a striped field row
        /// (GridStyle), a field caption (LabelText) and a field box (TextBoxStyle).
        /// </summary>
        private static ResourceDictionary FormStyles()
        {
            var row = new Style(typeof(StackPanel));
            row.Setters.Add(new Setter(Panel.BackgroundProperty, new SolidColorBrush(Color.FromRgb(0xEE, 0xF3, 0xFA))));
            var label = new Style(typeof(Label));
            label.Setters.Add(new Setter(Control.FontWeightProperty, FontWeights.Bold));
            var box = new Style(typeof(TextBox));
            box.Setters.Add(new Setter(TextBox.TextWrappingProperty, TextWrapping.Wrap));
            box.Setters.Add(new Setter(FrameworkElement.MarginProperty, new Thickness(5, 0, 5, 5)));
            return new ResourceDictionary { { "GridStyle", row }, { "LabelText", label }, { "TextBoxStyle", box } };
        }
    }
}
