namespace Bid.Framework.Xpf.Model
{
    /// <summary>
    /// How the main content shows a page.
    /// </summary>
    public class PageOptions
    {
        /// <summary>
        /// Text of the page's tab or title.
        /// </summary>
        public string Header { get; set; }
    }
}
