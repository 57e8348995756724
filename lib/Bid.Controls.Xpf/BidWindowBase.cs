/*
 * Base window whose standard template is replaced by one built in code. It paints the window's
 * background, adds an adorner layer, and holds a dock panel: a bottom bar with a 关闭 button, and
 * the window's content in the remaining space. The bar's visibility follows IsVisibleBottom. The
 * template is set in the constructor as a local value, so it takes precedence over a template set
 * by a style.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;

namespace Bid.Controls.Xpf
{
    /// <summary>
    /// Window base of the program: the window shows its Title in its caption, its content, and under it
    /// a bottom bar with a close button; IsVisibleBottom = false hides that bar.
    /// </summary>
    public class BidWindowBase : Window
    {
        public static readonly DependencyProperty IsVisibleBottomProperty =
            DependencyProperty.Register("IsVisibleBottom", typeof(bool), typeof(BidWindowBase), new PropertyMetadata(true));

        public bool IsVisibleBottom
        {
            get { return (bool)GetValue(IsVisibleBottomProperty); }
            set { SetValue(IsVisibleBottomProperty, value); }
        }

        public BidWindowBase()
        {
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this.Template = CreateTemplate();
        }

        private static ControlTemplate CreateTemplate()
        {
            var root = new FrameworkElementFactory(typeof(Border));
            // The background is bound to the window's own Background, since the new template draws
            // nothing else behind the content.
            root.SetBinding(Border.BackgroundProperty, new System.Windows.Data.Binding("Background") { RelativeSource = System.Windows.Data.RelativeSource.TemplatedParent });
            // The AdornerDecorator gives the content an adorner layer; the standard window
            // template supplies one, and a replaced template would otherwise have none.
            var adorner = new FrameworkElementFactory(typeof(AdornerDecorator));
            var dock = new FrameworkElementFactory(typeof(DockPanel));

            var bottom = new FrameworkElementFactory(typeof(Border));
            bottom.SetValue(DockPanel.DockProperty, Dock.Bottom);
            bottom.SetValue(Border.BackgroundProperty, SystemColors.ControlBrush);
            bottom.SetValue(Border.BorderBrushProperty, SystemColors.ControlDarkBrush);
            bottom.SetValue(Border.BorderThicknessProperty, new Thickness(0, 1, 0, 0));
            bottom.SetValue(Border.PaddingProperty, new Thickness(8, 5, 8, 5));
            // false converts to Collapsed, so the hidden bar takes no space and the content fills
            // the window.
            bottom.SetBinding(UIElement.VisibilityProperty, new System.Windows.Data.Binding("IsVisibleBottom")
            {
                RelativeSource = System.Windows.Data.RelativeSource.TemplatedParent,
                Converter = new BooleanToVisibilityConverter()
            });
            var close = new FrameworkElementFactory(typeof(Button));
            close.SetValue(ContentControl.ContentProperty, "关闭");
            close.SetValue(FrameworkElement.MinWidthProperty, 75.0);
            close.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Right);
            // Closes the window that contains the clicked button; if GetWindow finds none, the ?.
            // skips Close.
            close.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((s, e) => GetWindow((DependencyObject)s)?.Close()));
            bottom.AppendChild(close);

            // The bar is added before the ContentPresenter because DockPanel gives its last child
            // the remaining space, so the content fills everything above the bar.
            dock.AppendChild(bottom);
            dock.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            adorner.AppendChild(dock);
            root.AppendChild(adorner);
            return new ControlTemplate(typeof(BidWindowBase)) { VisualTree = root };
        }
    }
}
