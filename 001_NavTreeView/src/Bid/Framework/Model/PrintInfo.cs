using System.Windows;

namespace Bid.Framework.Model
{
    /// <summary>
    /// Data of a printed report's header and signature footer.
    /// </summary>
    public class PrintInfo
    {
        public string Title { get; set; }

        public string Detail { get; set; }

        /// <summary>
        /// Line under the header, e.g. print time and user.
        /// </summary>
        public string Footer { get; set; }

        /// <summary>
        /// Space above the signature footer.
        /// </summary>
        public Thickness ReportFooterMargin { get; set; }
    }
}
