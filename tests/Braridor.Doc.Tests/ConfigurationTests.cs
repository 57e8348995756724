/*
 * Tests the static ConfigurationManager: app settings, server addresses chosen by assembly prefix
 * and order, updates written back to the file, and the bindings of each type. WriteConfiguration
 * writes the XML below to a new temp file, loads it, and returns the path so a test can write
 * changes back and reload them.
 */
using System.IO;
using System.ServiceModel;
using Bid.Library.Configuration;
using Xunit;

namespace Braridor.Doc.Tests
{
	/// <summary>
	/// Shares the Configuration collection with the lock-service tests, since both replace the
	/// static configuration.
	/// </summary>
	[Collection("Configuration")]
	public class ConfigurationTests
	{
		/// <summary>
		/// The two DataService rows are listed with order 2 before order 1, so a lowest-order pick
		/// cannot rest on document order.
		/// </summary>
		private const string Xml = @"<?xml version=""1.0"" standalone=""yes""?>
<dsConfiguration>
  <AppSettings><Key>TestDN</Key><Value>CN=Test</Value></AppSettings>
  <ServerAddress><Assembly>Braridor.Doc.DataService</Assembly><AssemblyOrder>2</AssemblyOrder><Address>http://localhost:8002/</Address><IpAddress>localhost</IpAddress></ServerAddress>
  <ServerAddress><Assembly>Braridor.Doc.DataService</Assembly><AssemblyOrder>1</AssemblyOrder><Address>http://localhost:8001/</Address><IpAddress>localhost</IpAddress></ServerAddress>
  <ServerAddress><Assembly>Bid.Framework</Assembly><AssemblyOrder>0</AssemblyOrder><Address>http://localhost:8000/</Address><IpAddress>localhost</IpAddress></ServerAddress>
</dsConfiguration>";

		/// <summary>
		/// Each call leaves a temp file behind.
		/// </summary>
		internal static string WriteConfiguration()
		{
			var path = Path.GetTempFileName();
			File.WriteAllText(path, Xml);
			ConfigurationManager.ReadXml(path);
			return path;
		}

		[Fact]
		public void ReadXml_FillsAppSettingsAndServerAddresses()
		{
			WriteConfiguration();

			Assert.Equal("CN=Test", ConfigurationManager.AppSettings["TestDN"]);
			// An empty assembly name matches all three rows.
			Assert.Equal(3, ConfigurationManager.ServerAddress.GetDataByAssembly("").Rows.Count);
		}

		[Fact]
		public void GetDefaultAddress_TakesLowestOrderOfPrefixMatch_ElseFallsBackToFirstOfAll()
		{
			WriteConfiguration();
			var addresses = ConfigurationManager.ServerAddress;

			// "Braridor.Doc" prefix-matches both DataService rows, and order 1 wins although it is
			// listed second; an unmatched name gives the Bid.Framework row.
			Assert.Equal("http://localhost:8001/", addresses.GetDefaultAddress("Braridor.Doc"));
			Assert.Equal("http://localhost:8000/", addresses.GetDefaultAddress("Unknown.Assembly"));
			Assert.Equal(2, addresses.GetDataByAssembly("Braridor.Doc.DataService").Rows.Count);
			// A name with a quote character gives no rows instead of throwing.
			Assert.Equal(0, addresses.GetDataByAssembly("O'Brien").Rows.Count);
		}

		[Fact]
		public void UpdateIpAddress_ChangesTheRowOfAssemblyAndOrder_AndIsWrittenBack()
		{
			var path = WriteConfiguration();
			// Only the row matching both the assembly and the order changes; an unmatched pair
			// changes nothing and adds no row.
			ConfigurationManager.ServerAddress.UpdateIpAddress("Braridor.Doc.DataService", 2, "127.0.0.1");
			ConfigurationManager.ServerAddress.UpdateIpAddress("Missing", 9, "127.0.0.2");
			// Writing then reloading proves the change reached the file.
			ConfigurationManager.WriteXml(path);
			ConfigurationManager.ReadXml(path);

			var rows = ConfigurationManager.ServerAddress.GetDataByAssembly("Braridor.Doc.DataService");
			// Rows come back by order, so index 0 is order 1 (unchanged) and index 1 is the
			// updated order 2.
			Assert.Equal("localhost", ((dsConfiguration.ServerAddressRow)rows.Rows[0]).IpAddress);
			Assert.Equal("127.0.0.1", ((dsConfiguration.ServerAddressRow)rows.Rows[1]).IpAddress);
			Assert.DoesNotContain("127.0.0.2", File.ReadAllText(path));
		}

		[Fact]
		public void GetBinding_GivesTheBindingOfEachType()
		{
			// GetBinding needs no configuration loaded.
			Assert.Equal(SecurityMode.None, ((WSHttpBinding)BindingManager.GetBinding(BindingType.DefaultBinding)).Security.Mode);
			Assert.Equal(MessageCredentialType.Certificate, ((WSHttpBinding)BindingManager.GetBinding(BindingType.X509Binding)).Security.Message.ClientCredentialType);
			Assert.Equal(TransferMode.Streamed, ((WebHttpBinding)BindingManager.GetBinding(BindingType.WebHttpBinding)).TransferMode);
			Assert.IsType<WSDualHttpBinding>(BindingManager.GetBinding(BindingType.WSDualHttpBinding));
			Assert.Equal(BasicHttpSecurityMode.None, ((BasicHttpBinding)BindingManager.GetBinding(BindingType.BasicHttpBinding)).Security.Mode);
		}
	}
}
