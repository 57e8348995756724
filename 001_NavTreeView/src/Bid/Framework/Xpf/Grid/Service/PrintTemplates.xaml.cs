using System.Windows;

namespace Bid.Framework.Xpf.Grid.Service
{
    /// <summary>
    /// Templates of grid prints, looked up by key by PrintWindow and PrintBase: "ReportHeaderTemplate",
    /// "reportFooterTemplate_Verify" (both over a PrintInfo) and "pageFooterTemplate" (over a string).
    /// </summary>
    public partial class PrintTemplates : ResourceDictionary
    {
        public PrintTemplates()
        {
            InitializeComponent();
        }
    }
}
