using Bid.Framework.Xpf.Model;

namespace Bid.Framework.Xpf
{
    /// <summary>
    /// A page shown in the main content area (AppClient.MainContent). Subclasses are created by
    /// reflection from a navigation node, with a public constructor that matches its parameters.
    /// </summary>
    public class PageBase : UserControlBase
    {
        private readonly PageOptions options = new PageOptions();

        public PageOptions Options
        {
            get { return options; }
        }
    }
}
