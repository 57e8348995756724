using System.Windows;
using DevExpress.Xpf.Core;

namespace Bid.Controls.Xpf
{
    /// <summary>Window base of the program's dialogs and viewers, centred on its owner.</summary>
    public class BidDXWindow : DXWindow
    {
        public BidDXWindow()
        {
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }
    }
}
