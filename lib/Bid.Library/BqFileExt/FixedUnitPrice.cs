using System.Collections.Generic;
using System.Xml.Serialization;

namespace Bid.BqFileExt.Model
{
	/// <summary>
	/// Root of Fixed_Unit_Price.xml: the fixed unit prices of a package, one group per bid price type.
	/// </summary>
	[XmlRoot("FixedUnitPrices")]
	public class FixedUnitPriceCollection
	{
		[XmlElement("FixedUnitPrice")]
		public List<FixedUnitPrice> Items { get; set; } = new List<FixedUnitPrice>();
	}

	public class FixedUnitPrice
	{
		[XmlAttribute]
		public string BidPriceType { get; set; }

		[XmlElement("Item")]
		public List<FixedUnitPriceItem> Items { get; set; } = new List<FixedUnitPriceItem>();
	}

	public class FixedUnitPriceItem
	{
		public string Name { get; set; }
		public decimal UnitPrice { get; set; }
	}
}
