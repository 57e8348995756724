/*
 * A content control whose template, built in code, stacks a ContentPresenter and an overlay in one
 * Grid cell. The overlay's Visibility follows IsBusy through BooleanToVisibilityConverter. While
 * shown, its half-white background covers the content and takes its mouse input, and a centred
 * white box shows Text above an indeterminate progress bar.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace BusyIndicatorCtrl
{
    /// <summary>
    /// Shows its content and, while IsBusy is true, a half-transparent layer with a running bar and
    /// Text over it that keeps input away from the content. While not busy it takes no input itself.
    /// </summary>
    public class BusyIndicator : ContentControl
    {
        /// <summary>
        /// Defaults to false, so the overlay starts collapsed.
        /// </summary>
        public static readonly DependencyProperty IsBusyProperty =
            DependencyProperty.Register("IsBusy", typeof(bool), typeof(BusyIndicator), new PropertyMetadata(false));

        /// <summary>
        /// Default text shown when the caller sets none.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(BusyIndicator), new PropertyMetadata("请稍候..."));

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public BusyIndicator()
        {
            // The wrapper itself never takes keyboard focus, so focus stops only on the content.
            this.Focusable = false;
            this.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            this.VerticalContentAlignment = VerticalAlignment.Stretch;
            // Assigned as a local value, so a style setter for Template won't override it.
            this.Template = CreateTemplate();
        }

        private static ControlTemplate CreateTemplate()
        {
            var root = new FrameworkElementFactory(typeof(Grid));
            // Added first, so it is drawn beneath the overlay that shares the Grid's single cell.
            root.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));

            var overlay = new FrameworkElementFactory(typeof(Border));
            // Alpha 0x80 white is about half opaque and dims the content beneath.
            overlay.SetValue(Border.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0x80, 0xFF, 0xFF, 0xFF)));
            // Collapsed rather than hidden when IsBusy is false, so the overlay takes no hit
            // testing then.
            overlay.SetBinding(UIElement.VisibilityProperty, new Binding("IsBusy")
            {
                RelativeSource = RelativeSource.TemplatedParent,
                Converter = new BooleanToVisibilityConverter()
            });

            var box = new FrameworkElementFactory(typeof(Border));
            box.SetValue(Border.BackgroundProperty, Brushes.White);
            box.SetValue(Border.BorderBrushProperty, Brushes.Gray);
            box.SetValue(Border.BorderThicknessProperty, new Thickness(1));
            box.SetValue(Border.PaddingProperty, new Thickness(12));
            box.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            box.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);

            var panel = new FrameworkElementFactory(typeof(StackPanel));
            var text = new FrameworkElementFactory(typeof(TextBlock));
            // Bound to the templated parent, so changing Text updates the box while it is shown.
            text.SetBinding(TextBlock.TextProperty, new Binding("Text") { RelativeSource = RelativeSource.TemplatedParent });
            var bar = new FrameworkElementFactory(typeof(ProgressBar));
            // Indeterminate: the bar animates continuously, with no progress value to set.
            bar.SetValue(ProgressBar.IsIndeterminateProperty, true);
            bar.SetValue(FrameworkElement.HeightProperty, 14.0);
            bar.SetValue(FrameworkElement.MinWidthProperty, 180.0);
            bar.SetValue(FrameworkElement.MarginProperty, new Thickness(0, 8, 0, 0));
            panel.AppendChild(text);
            panel.AppendChild(bar);
            box.AppendChild(panel);
            overlay.AppendChild(box);
            root.AppendChild(overlay);

            return new ControlTemplate(typeof(BusyIndicator)) { VisualTree = root };
        }
    }
}
