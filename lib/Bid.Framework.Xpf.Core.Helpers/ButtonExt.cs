using System.Windows;
using System.Windows.Controls;

namespace Bid.Framework.Xpf.Core.Helpers
{
    /// <summary>The program's command button: a Button with the common padding and minimum size.</summary>
    public class ButtonExt : Button
    {
        public ButtonExt()
        {
            this.Padding = new Thickness(10, 3, 10, 3);
            this.MinWidth = 75;
        }
    }
}
