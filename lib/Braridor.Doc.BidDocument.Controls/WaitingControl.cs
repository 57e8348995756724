/*
 * Shows progress as a bar and a percentage text, both bound to ProcessValue on the inherited
 * DataContext. The owner only sets that property, with change notification, for both to update.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Braridor.Doc.BidDocument.Controls
{
    /// <summary>
    /// 等待进度：显示 DataContext 的 ProcessValue（0..100）
    /// </summary>
    public class WaitingControl : UserControl
    {
        public WaitingControl()
        {
            // The bar's 0 to 100 range matches ProcessValue, and the bar clamps values outside it.
            var bar = new ProgressBar { Width = 300, Height = 18, Minimum = 0, Maximum = 100 };
            bar.SetBinding(RangeBase.ValueProperty, new Binding("ProcessValue"));
            var text = new TextBlock { HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(0, 6, 0, 0) };
            // StringFormat wraps the bound number; for example, a ProcessValue of 40 shows as
            // 正在处理，请稍候... 40%.
            text.SetBinding(TextBlock.TextProperty, new Binding("ProcessValue") { StringFormat = "正在处理，请稍候... {0}%" });
            var panel = new StackPanel();
            panel.Children.Add(bar);
            panel.Children.Add(text);
            Content = panel;
        }
    }
}
