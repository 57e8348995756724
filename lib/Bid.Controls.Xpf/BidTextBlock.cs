using System.Windows;
using System.Windows.Controls;

namespace Bid.Controls.Xpf
{
    /// <summary>Read-only text of a form field, vertically centred and wrapping.</summary>
    public class BidTextBlock : TextBlock
    {
        public BidTextBlock()
        {
            this.VerticalAlignment = VerticalAlignment.Center;
            this.TextWrapping = TextWrapping.Wrap;
        }
    }
}
