/*
 * Builds small .bid packages as zip files through ZipFileHelper and checks what PackageUtil and
 * BidEditHelper read from them. As the asserts pair them, PackageUtil takes the package type from
 * the bidtype entry ("zb", "tb" or absent) and the seal check from whether SignSeal.xml exists.
 * The export test writes a main.xml naming one file plus that file's FlowDocument, then opens the
 * Word output with the Open XML SDK to find both texts. Each package is a random temp file that a
 * finally block deletes.
 */
using System.IO;
using Braridor.Doc.BidDocument.Controls;
using Braridor.Doc.BidDocument.Controls.PackageSaver;
using DocumentFormat.OpenXml.Packaging;
using Braridor.Doc.FileOperate;
using Xunit;

namespace Braridor.Doc.Tests
{
	public class BidDocumentControlsTests
	{
		/// <summary>
		/// main.xml is always written; the bidtype and SignSeal.xml entries are added only when
		/// asked for, so a null bidType gives a package with no type entry.
		/// </summary>
		private static string MakePackage(string bidType, bool signed)
		{
			var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".bid");
			using (var zip = new ZipFileHelper(path))
			{
				zip.SaveStringToFile("main.xml", "<main />");
				if (bidType != null)
					zip.SaveStringToFile("bidtype", bidType);
				if (signed)
					zip.SaveStringToFile("SignSeal.xml", "<SignSeal />");
			}
			return path;
		}

		[Fact]
		public void PackageUtil_TellsTypesAndSeal()
		{
			var tender = MakePackage("zb", false);
			var bid = MakePackage("tb", true);
			var doc = MakePackage(null, false);
			try
			{
				Assert.Equal(EnumBidType.Standerd, PackageUtil.GetPackageType(tender));
				Assert.Equal(EnumBidType.TED, PackageUtil.GetPackageType(bid));
				Assert.Equal(EnumBidType.Doc, PackageUtil.GetPackageType(doc));
				Assert.True(PackageUtil.CheckSignSeal(bid));
				Assert.False(PackageUtil.CheckSignSeal(tender));

				// A tender file made into an online bid file opens as a bid file.
				PackageUtil.ChangePackageType(tender, EnumBidType.Online);
				// An Online type is read back as TED, not as Online.
				Assert.Equal(EnumBidType.TED, PackageUtil.GetPackageType(tender));
				Assert.Throws<FileNotFoundException>(() => PackageUtil.GetPackageType(tender + ".missing"));
			}
			finally
			{
				File.Delete(tender);
				File.Delete(bid);
				File.Delete(doc);
			}
		}

		[Fact]
		public void ExportOtherFormatFile_WritesWordWithPackageText()
		{
			var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".bid");
			var docx = Path.ChangeExtension(path, ".docx");
			using (var zip = new ZipFileHelper(path))
			{
				// One section lists a single file, a.docx; the next entry holds that file's
				// content as a XAML FlowDocument with a bold paragraph and a one-cell table.
				zip.SaveStringToFile("main.xml", "<main><section cnname=\"s\" identity=\"1\"><files><file name=\"a.docx\" cnname=\"a\" /></files></section></main>");
				zip.SaveStringToFile("be79a91d65e744aa9a6521e35c6704b7/a.docx.wpf.xml",
					"<FlowDocument xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\">" +
					"<Paragraph FontWeight=\"Bold\"><Run>Bid letter</Run></Paragraph>" +
					"<Table><TableRowGroup><TableRow><TableCell><Paragraph><Run Tag=\"/A/B\">Cell text</Run></Paragraph></TableCell></TableRow></TableRowGroup></Table>" +
					"</FlowDocument>");
			}
			try
			{
				BidEditHelper.ExportOtherFormatFile(path, docx);
				using (var word = WordprocessingDocument.Open(docx, false))
				{
					// InnerText joins all text under the body, so both strings are found whether
					// they land in paragraphs or in a table.
					var text = word.MainDocumentPart.Document.Body.InnerText;
					Assert.Contains("Bid letter", text);
					Assert.Contains("Cell text", text);
				}
			}
			finally
			{
				File.Delete(path);
				File.Delete(docx);
			}
		}
	}
}
