using System.Windows;

namespace Bid.Framework.Xpf.Core
{
    /// <summary>
    /// Base of the program's dialogs: centred on its owner, not in the task bar, not resizable.
    /// </summary>
    public class BidDialogWindow : Window
    {
        public BidDialogWindow()
        {
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this.ShowInTaskbar = false;
            this.ResizeMode = ResizeMode.NoResize;
        }
    }
}
