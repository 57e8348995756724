using BusyIndicatorCtrl;

namespace Bid.Controls.Xpf
{
    /// <summary>The text that a BidModuleControl shows on its busy layer while work runs.</summary>
    public class LoadingAdorner
    {
        private readonly BusyIndicator host;

        internal LoadingAdorner(BusyIndicator host)
        {
            this.host = host;
        }

        public string LoadingText
        {
            get { return host.Text; }
            set { host.Text = value; }
        }

        /// <summary>Puts the default text back after a caller has set its own.</summary>
        public void ResetLoadingText()
        {
            host.ClearValue(BusyIndicator.TextProperty);
        }
    }
}
