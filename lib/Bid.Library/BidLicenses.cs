using System.Configuration;

namespace Bid.Library
{
	public static class BidLicenses
	{
		/// <summary>
		/// Licence code of the PDF viewer control, read from appSettings "XS_PDF_LicenseCode" (empty when not set).
		/// </summary>
		public static string XS_PDF_LicenseCode
		{
			get { return ConfigurationManager.AppSettings["XS_PDF_LicenseCode"] ?? string.Empty; }
		}
	}
}
