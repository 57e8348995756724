/*
 * Tests sealing and reading bid packages against a key held in files, and tests where the
 * lock-service client gets its endpoint. PlugInKey writes the certificate and the seal image into
 * a temp folder and points the static UsbKey settings at them, so the seal test calls it before
 * anything asks for the key. The seal test sets a seal, reads it back, deletes it, and checks that
 * a second delete fails. The lock-service tests load configuration into the static
 * ConfigurationManager first, because the client reads its address and binding from it.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.Xml;
using Bid.CertificateKey;
using Bid.Library.Configuration;
using Braridor.Doc.DataImport;
using Braridor.Doc.DataService.LockServiceReference;
using Braridor.Doc.FileOperate;
using Braridor.Doc.SignSeal;
using Xunit;

namespace Braridor.Doc.Tests
{
	/// <summary>
	/// xUnit runs classes of one collection one after another; this one shares the static UsbKey
	/// settings with EditorFileEncryptTests.
	/// </summary>
	[Collection("CertificateKey")]
	public class BraridorDocSealTests
	{
		// A 1x1 PNG as the seal image on the key.
		private const string SealPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==";

		/// <summary>
		/// The files go to a fixed temp folder and are overwritten on each call, and the UsbKey
		/// settings stay set after the test ends.
		/// </summary>
		private static void PlugInKey()
		{
			// The test certificate of BidLibraryTests ("CN=Test Bidder, O=Test").
			var pfx = BidLibraryTests.TestPfx;
			var folder = Path.Combine(Path.GetTempPath(), "braridor-seal-key");
			Directory.CreateDirectory(folder);
			File.WriteAllBytes(Path.Combine(folder, "key.pfx"), Convert.FromBase64String(pfx));
			File.WriteAllBytes(Path.Combine(folder, "seal.png"), Convert.FromBase64String(SealPng));
			UsbKey.KeyFile = Path.Combine(folder, "key.pfx");
			UsbKey.Password = "test123";
			UsbKey.SealFolder = folder;
		}

		[Fact]
		public void Seal_SetOnPackage_ThenCleared()
		{
			PlugInKey();
			// A random name keeps the package apart from other runs; it holds only main.xml before
			// the seal is set.
			var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".bid");
			using (var zip = new ZipFileHelper(path))
				zip.SaveStringToFile("main.xml", "<main>投标文件</main>");
			try
			{
				string subject = null;
				// GetImages fills subject through the ref argument and returns one image, the
				// base64 text of seal.png.
				var key = new SignFiles().GetImages(ref subject);
				Assert.Contains("CN=Test Bidder", subject);
				Assert.Equal(SealPng, Assert.Single(key.Images).Image);

				var sealType = SealType.None;
				// sealType starts as None, so checking it afterwards proves SetSeal reported the
				// kind of seal it wrote.
				Assert.True(new SignFiles().SetSeal(path, UserType.Tenderer, ref sealType));
				Assert.Equal(SealType.Seal, sealType);
				using (var zip = new ZipFileHelper(path))
				{
					var seal = new XmlDocument();
					seal.LoadXml(zip.ExtractTxtFileToString(SignFiles.SignSealFile));
					// The seal entry holds one Seal element per user type, carrying the
					// certificate subject, the image and a base64 signature.
					var node = seal.SelectSingleNode("/SignSeals/Seal[@UserType='Tenderer']");
					Assert.Equal(subject, node.Attributes["CertSubject"].Value);
					Assert.Equal(SealPng, node["Image"].InnerText);
					Assert.NotEmpty(Convert.FromBase64String(node["Signature"].InnerText));
				}

				// With an empty second argument, DeleteSeal removes the whole seal entry and
				// reports the subject of the seal it removed.
				var result = new SignFiles().DeleteSeal(path, "");
				Assert.True(result.IsSuccess);
				Assert.True(result.IsNone);
				Assert.Equal(subject, result.CertSubject);
				using (var zip = new ZipFileHelper(path))
					Assert.False(zip.IsExistsFile(SignFiles.SignSealFile));

				// No seal entry is left, so the same delete now reports failure.
				Assert.False(new SignFiles().DeleteSeal(path, "").IsSuccess);
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void DataAccess_ReadsTheDataPackageOfTheSerialNumber()
		{
			// A fresh serial number means no package exists yet for this DataAccess.
			var sn = "CN=Test Bidder, SN=" + Guid.NewGuid().ToString("N");
			var access = new DataAccess(sn);
			// With no package, the data read gives an empty document and the template read gives
			// null.
			Assert.Equal("", access.ReadDataXml().InnerXml);
			Assert.Null(access.ReadTemplateXml());

			// zipFileName is derived from the serial number, so writing there creates the package
			// that a DataAccess for the same number opens.
			using (var zip = new ZipFileHelper(access.zipFileName))
			{
				zip.SaveStringToFile("template.xml", "<body><group dbidentify=\"TENDERER_DOCUMENT\" /></body>");
				zip.SaveStringToFile("data.xml", "<Data xmlns=\"http://schemas.datacontract.org/2004/07/CreditModule\"><EmployeeFullInfo /></Data>");
				zip.SaveStringToFile("TxtFiles/k1", "rich text");
			}
			try
			{
				// A new DataAccess reads the package that now exists.
				access = new DataAccess(sn);
				Assert.Equal(1, access.ReadTemplateXml().SelectNodes("//body/group[@dbidentify='TENDERER_DOCUMENT']").Count);
				var data = access.ReadDataXml();
				var ns = new XmlNamespaceManager(data.NameTable);
				// data.xml uses a default namespace, so the XPath needs a prefix bound to that
				// namespace.
				ns.AddNamespace("a", "http://schemas.datacontract.org/2004/07/CreditModule");
				Assert.Equal(1, data.SelectNodes("//a:EmployeeFullInfo", ns).Count);

				var stream = new MemoryStream();
				// LoadSteam copies the entry named by folder and key into the stream and returns
				// false when that entry is absent.
				Assert.True(access.LoadSteam("TxtFiles", "k1", stream));
				// The BOM is trimmed because the stored text may carry a UTF-8 preamble.
				Assert.Equal("rich text", System.Text.Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF'));
				Assert.False(access.LoadSteam("TxtFiles", "k2", new MemoryStream()));
			}
			finally
			{
				File.Delete(access.zipFileName);
			}
		}
	}

	[Collection("Configuration")]
	public class BraridorDocLockServiceTests
	{
		[Fact]
		public void LockClient_TakesAddressAndBindingFromTheConfiguration()
		{
			// The client takes the order-1 address of Braridor.Doc.DataService, with
			// BraridorService.svc appended, and a WSHttpBinding without security.
			ConfigurationTests.WriteConfiguration();
			using (var client = new BraridorServiceClient())
			{
				Assert.Equal("http://localhost:8001/BraridorService.svc", client.Endpoint.Address.Uri.ToString());
				var binding = Assert.IsType<WSHttpBinding>(client.Endpoint.Binding);
				Assert.Equal(SecurityMode.None, binding.Security.Mode);
			}
		}

		[Fact]
		public void ShippedConfiguration_PointsTheLockClientAtThisMachine()
		{
			// Walks up from the base directory to the folder holding 003_App/src/App.dll; if no
			// folder holds it, Parent becomes null at the root and the loop throws.
			var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			while (!File.Exists(Path.Combine(dir.FullName, "003_App", "src", "App.dll")))
				dir = dir.Parent;
			ConfigurationManager.ReadXml(Path.Combine(dir.FullName, "003_App", "src", "App.dll"));
			Assert.Equal("localhost", new Uri(BraridorServiceClient.GetServiceAddress()).Host);
		}

		[Fact]
		public void LockClient_GetsTheRulesOfTheStandInService()
		{
			// The file has one chapter per line; the blank line does not come back as a chapter.
			var rules = Path.GetTempFileName();
			File.WriteAllLines(rules, new[] { "投标函", "", "已标价工程量清单" });
			ConfigurationTests.WriteConfiguration();
			try
			{
				// Disposing the value that Open returns stops the service.
				using (LockService.BraridorService.Open(rules, "http://localhost:8001/"))
				{
					var client = new BraridorServiceClient();
					Assert.Equal(new[] { "投标函", "已标价工程量清单" }, client.GetLockRule().Chapters);
					// The rules are read on each call, so once the file is gone the same client
					// gets null.
					File.Delete(rules);
					Assert.Null(client.GetLockRule());
					client.Close();
				}
			}
			finally
			{
				// File.Delete does not throw for a missing file, so this is harmless after the
				// delete inside the test.
				File.Delete(rules);
			}
		}
	}
}
