using System.Configuration;
using System.IO;
using System.Xml;

namespace Bid.BqFile
{
	public static class TendereeCompare
	{
		/// <summary>
		/// Whether the tenderee's bills (BraridorTBBills.xml) mark the materials as parallel
		/// (a "MaterialParallelism" element or attribute that reads 1 or true).
		/// </summary>
		public static bool isMaterialParallelism(Stream bills)
		{
			if (bills.CanSeek)
				bills.Seek(0, SeekOrigin.Begin);
			var doc = new XmlDocument();
			doc.Load(bills);
			var node = doc.SelectSingleNode("//MaterialParallelism | //@MaterialParallelism");
			if (node == null)
				return false;
			string value = node.InnerText.Trim();
			return value == "1" || value.ToLower() == "true";
		}
	}

	public static class TendererCompare
	{
		/// <summary>
		/// Whether the tenderer's prices are checked against the list prices: appSettings "IsCheckTheListPrice" (1 or true).
		/// </summary>
		public static bool IsCheckTheListPrice
		{
			get
			{
				string value = ConfigurationManager.AppSettings["IsCheckTheListPrice"] ?? "";
				return value == "1" || value.ToLower() == "true";
			}
		}
	}
}
