namespace Bid.Framework.Xpf.Services
{
    /// <summary>
    /// The program's main content area, which shows pages. The program's start creates it and
    /// registers it as AppClient.MainContent.
    /// </summary>
    public interface IMainContent
    {
        /// <summary>
        /// Shows the page (adds it with its Options.Header if it is not shown yet) and brings it
        /// to the front.
        /// </summary>
        void ShowPage(PageBase page);

        /// <summary>
        /// As ShowPage(page); when refresh is true the page then reloads its data (page.Refresh(true)).
        /// </summary>
        void ShowPage(PageBase page, bool refresh);

        /// <summary>
        /// Removes the page from the content area; a page that is not shown is ignored.
        /// </summary>
        void ClosePage(PageBase page);
    }
}
