using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Bid.Controls.Xpf
{
    /// <summary>The box that BidModuleControl shows over its content while work runs: a text and a running bar.</summary>
    public class LoadingAdorner : UserControl
    {
        public const string DefaultLoadingText = "正在处理，请稍候...";

        public static readonly DependencyProperty LoadingTextProperty =
            DependencyProperty.Register("LoadingText", typeof(string), typeof(LoadingAdorner), new PropertyMetadata(DefaultLoadingText));

        public string LoadingText
        {
            get { return (string)GetValue(LoadingTextProperty); }
            set { SetValue(LoadingTextProperty, value); }
        }

        public LoadingAdorner()
        {
            var text = new TextBlock();
            text.SetBinding(TextBlock.TextProperty, new Binding("LoadingText") { Source = this });
            var panel = new StackPanel();
            panel.Children.Add(text);
            panel.Children.Add(new ProgressBar { IsIndeterminate = true, Height = 14, MinWidth = 180, Margin = new Thickness(0, 8, 0, 0) });
            this.Content = new Border
            {
                Background = Brushes.White,
                BorderBrush = Brushes.Gray,
                BorderThickness = new Thickness(1),
                Padding = new Thickness(12),
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Child = panel
            };
        }

        /// <summary>Puts the default text back after a caller has set its own.</summary>
        public void ResetLoadingText()
        {
            this.ClearValue(LoadingTextProperty);
        }
    }
}
