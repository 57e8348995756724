using System.Drawing.Printing;

namespace Bid.Framework.Model
{
    /// <summary>
    /// Page setup of a print; by default A4 portrait with one-inch margins.
    /// </summary>
    public class PrintSettings
    {
        public PrintSettings()
        {
            PaperKind = PaperKind.A4;
            PaperMargins = new Margins(100, 100, 100, 100);
        }

        public PaperKind PaperKind { get; set; }

        public bool IsLandscape { get; set; }

        /// <summary>
        /// Margins in hundredths of an inch.
        /// </summary>
        public Margins PaperMargins { get; set; }
    }
}
