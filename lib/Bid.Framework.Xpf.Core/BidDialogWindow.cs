using System.Linq;
using System.Windows;

namespace Bid.Framework.Xpf.Core
{
    /// <summary>
    /// Base of the program's dialogs: centred on its owner (the active window of the application when
    /// none is given), not in the task bar, not resizable. ShowDialog returns the DialogResult it is
    /// closed with.
    /// </summary>
    public class BidDialogWindow : Window
    {
        public BidDialogWindow()
        {
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            this.ShowInTaskbar = false;
            this.ResizeMode = ResizeMode.NoResize;
            var app = Application.Current;
            if (app != null)
            {
                var active = app.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
                if (active != null && active != this)
                    this.Owner = active;
            }
        }
    }
}
