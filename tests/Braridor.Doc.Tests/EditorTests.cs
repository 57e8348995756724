/*
 * Tests editor jobs that run without WPF: string-based XML edits of the tree file, making a tender
 * package from a downloaded one, bill export and clearing, field checks, template checks,
 * open-list view items, and file encryption and signing. Packages are built through
 * BraridorDocPackageTests.Package and read back with Entry. Private DocumentCheck methods and the
 * TenderFile type are reached by reflection. The encryption class shares the CertificateKey
 * collection because it changes the static UsbKey.KeyFile and relies on CreateAgency.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Bid.CertificateKey;
using Bid.Library;
using Braridor.Doc.Editor;
using Braridor.Doc.Editor.BLL;
using Braridor.Doc.FileOperate;
using Braridor.Doc.FileOperate.Model;
using Braridor.Doc.Helper;
using Braridor.Doc.Model;
using Xunit;

namespace Braridor.Doc.Tests
{
	/// <summary>
	/// The editor's own jobs (004) that run without WPF.
	/// </summary>
	public class EditorTests
	{
		/// <summary>
		/// Opens the package on each call, so it sees writes done through other handles; returns
		/// null for an absent entry.
		/// </summary>
		private static string Entry(string package, string entry)
		{
			using (var zip = new ZipFileHelper(package))
				return zip.IsExistsFile(entry) ? zip.ExtractTxtFileToString(entry) : null;
		}

		[Fact]
		public void NonTemplatePackage_TreeXml_AddRenameAddChildDeleteRead()
		{
			// As MainEntry.Add_Click builds Tree.xml, then add.xaml.cs renames a folder and adds one under it.
			string xml = NonTemplateControl.CreateXmlFile();
			// The tree starts as an empty Files root; each XmlHelper call returns the whole new
			// XML string.
			Assert.Equal("<Files />", xml);
			foreach (var name in new[] { "招标文件", "清单文件", "其它文件" })
				xml = XmlHelper.Insert(xml, "/Files", "File", "Name", name);
			Assert.Equal("<Files><File Name=\"招标文件\" /><File Name=\"清单文件\" /><File Name=\"其它文件\" /></Files>", xml);
			xml = XmlHelper.Update(xml, "/Files/File[@Name='其它文件']", "Name", "图纸");
			xml = XmlHelper.Insert(xml, "/Files/File[@Name='图纸']", "File", "Name", "总图");
			// An empty element name adds the attribute to the matched node itself.
			xml = XmlHelper.Insert(xml, "/Files/File[@Name='清单文件']", "", "Size", "2");
			// An empty attribute name makes the value the text of the new child element.
			xml = XmlHelper.Insert(xml, "/Files/File[@Name='招标文件']", "Note", "", "正文");
			// Update with an empty attribute name replaces the inner text.
			xml = XmlHelper.Update(xml, "/Files/File[@Name='招标文件']/Note", "", "附件");
			Assert.Equal("<Files><File Name=\"招标文件\"><Note>附件</Note></File><File Name=\"清单文件\" Size=\"2\" /><File Name=\"图纸\"><File Name=\"总图\" /></File></Files>", xml);
			// With both names empty, Insert changes nothing and returns the same string.
			Assert.Equal(xml, XmlHelper.Insert(xml, "/Files", "", "", "x"));

			// Delete with an attribute name removes only that attribute; with an empty name it
			// removes the node and its children.
			xml = XmlHelper.Delete(xml, "/Files/File[@Name='清单文件']", "Size");
			xml = XmlHelper.Delete(xml, "/Files/File[@Name='招标文件']", "");
			Assert.Equal("<Files><File Name=\"清单文件\" /><File Name=\"图纸\"><File Name=\"总图\" /></File></Files>", xml);

			string path = Path.GetTempFileName();
			File.WriteAllText(path, "<Files><File Name=\"图纸\">总图</File></Files>");
			// Read takes a file path, not XML text; an empty attribute name gives the inner text.
			Assert.Equal("图纸", XmlHelper.Read(path, "/Files/File", "Name"));
			Assert.Equal("总图", XmlHelper.Read(path, "/Files/File", ""));
			File.Delete(path);
		}

		[Fact]
		public void XmlHelper_Failures_GiveEmptyOrNull()
		{
			const string xml = "<Files><File Name=\"a\" /></Files>";
			// A missing file gives an empty string.
			Assert.Equal("", XmlHelper.Read(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), "/Files", ""));
			// A missing node makes Insert and Delete return an empty string, not the input, while
			// Update on an XPath that selects an attribute gives null.
			Assert.Equal("", XmlHelper.Insert(xml, "/Files/Missing", "File", "Name", "b"));
			Assert.Null(XmlHelper.Update(xml, "/Files/File/@Name", "", "b"));
			Assert.Equal("", XmlHelper.Delete(xml, "/Files/Missing", ""));
		}

		[Fact]
		public void TenderFile_MakeBidFromDownload_MarksOnline_StripsChapterBillsOfNonTemplateChapterBids()
		{
			// The method is static, since Invoke gets a null target; it takes the downloaded
			// package path and the output path.
			var make = typeof(XmlHelper).Assembly.GetType("Braridor.Doc.Editor.BLL.TenderFile").GetMethod("MakeFileFromDownLoadFile");
			var option = new TendereeDocumentBaseDataOptionInfo
			{
				Chapters = new List<TendereeDocumentChapterInfo>
				{
					new TendereeDocumentChapterInfo { UniqueId = Guid.NewGuid(), ChapterName = "一标段", BqPath = "bills/1.cjz" },
					new TendereeDocumentChapterInfo { UniqueId = Guid.NewGuid(), ChapterName = "二标段", BqPath = "bills/2.cjz" }
				}
			};
			// Runs once for a chapter bid without a template and once for a Cjz bill type.
			foreach (var type in new[] { BqType.NonTealplateChapterBid, BqType.Cjz })
			{
				string zb = BraridorDocPackageTests.Package(new Dictionary<string, string>
				{
					{ "bidtype", "zb" }, { "bqtype", type.ToString() }, { "projectInfo.xml", SerializeHelper.SaveXmlFromObj(option) }, { "bills/1.cjz", "清单" }
				});
				string tb = Path.GetTempFileName();
				// The output file is pre-filled with 100000 non-zip bytes, so the result must
				// replace whatever is there.
				File.WriteAllText(tb, new string('x', 100000));
				make.Invoke(null, new object[] { zb, tb });

				// The source keeps bidtype zb, and the copy is marked tb.
				Assert.Equal("zb", Entry(zb, "bidtype"));
				Assert.Equal("tb", Entry(tb, "bidtype"));
				// The bill entry is kept only for Cjz and is stripped for NonTealplateChapterBid.
				Assert.Equal(type == BqType.Cjz ? "清单" : null, Entry(tb, "bills/1.cjz"));
				// Both chapters from projectInfo.xml reach the new package.
				Assert.Equal(2, DocumentHelper.GetBidChapters(tb).Count);
			}
		}

		[Fact]
		public void BillCJZHelper_ExportTendererBill_AndClearBill()
		{
			// TendererBillFile.xml names, through BqPath, the entry that holds the bill.
			string bill = SerializeHelper.SerializeToString(new TendererBillInfo { UniqueId = Guid.NewGuid(), BqPath = "tendererBill.cjz" });
			string package = BraridorDocPackageTests.Package(new Dictionary<string, string> { { "TendererBillFile.xml", bill }, { "tendererBill.cjz", "投标清单" } });
			string target = BraridorDocPackageTests.NewPath(".CJZ");

			// The export copies the named entry's content to the target file.
			var result = BillCJZHelper.ExportTendererBill(package, target);
			Assert.True(result.Result);
			Assert.Equal("导出成功！", result.MSG);
			Assert.Equal("投标清单", File.ReadAllText(target));

			// The bill entry named in TendererBillFile.xml is missing: the export error is the message.
			string broken = BraridorDocPackageTests.Package(new Dictionary<string, string> { { "TendererBillFile.xml", bill } });
			result = BillCJZHelper.ExportTendererBill(broken, BraridorDocPackageTests.NewPath(".CJZ"));
			Assert.False(result.Result);
			Assert.NotEqual("导出成功！", result.MSG);

			// Without TendererBillFile.xml, the export refuses with the not-yet-imported message.
			string none = BraridorDocPackageTests.Package(new Dictionary<string, string> { { "bidtype", "tb" } });
			result = BillCJZHelper.ExportTendererBill(none, target);
			Assert.False(result.Result);
			Assert.Equal("尚未导入投标报价！", result.MSG);

			// ClearBill deletes the bill entry and empties BqPath; on a package without a bill it
			// leaves the other entries alone.
			BillCJZHelper.ClearBill(package);
			Assert.Null(Entry(package, "tendererBill.cjz"));
			Assert.Equal("", DocumentHelper.GetTendererBill(package).BqPath);
			BillCJZHelper.ClearBill(none);
			Assert.Equal("tb", Entry(none, "bidtype"));
		}

		[Fact]
		public void DocumentCheck_Rules_FirstFailingRuleOfTheTemplateFieldWins()
		{
			// CheckFile itself needs a WPF FlowDocument; the path, the template look-up and the rules it applies are run here.
			var check = DocumentCheck.Instance;
			Func<string, object[], object> call = (name, args) =>
				typeof(DocumentCheck).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(check, args);
			var template = new XmlDocument();
			// PHONE is required, an integer, and at most 5 long; NOTE has a non-numeric maxlength;
			// NAME sits in the nested group S.
			template.LoadXml("<body><group dbidentify=\"G\">"
				+ "<field dbidentify=\"PHONE\" cnname=\"电话\" isrequire=\"true\" dbtype=\"integer\" maxlength=\"5\" />"
				+ "<field dbidentify=\"NOTE\" maxlength=\"x\" dbtype=\"integer\" />"
				+ "<group dbidentify=\"S\"><field dbidentify=\"NAME\" cnname=\"名称\" /></group></group></body>");
			// The root's dbidentify is not part of the field path, and MISSING has no template
			// field.
			var data = XElement.Parse("<body dbidentify=\"ROOT\"><group dbidentify=\"G\"><field dbidentify=\"PHONE\" />"
				+ "<group dbidentify=\"S\"><field dbidentify=\"NAME\" /></group><field dbidentify=\"MISSING\" /></group></body>");
			var fields = data.Descendants("field").ToList();
			// The path joins the dbidentify of each group above the field and then the field,
			// skipping the root: NAME under S under G gives /G/S/NAME.
			Assert.Equal(new[] { "/G/PHONE", "/G/S/NAME", "/G/MISSING" }, fields.Select(f => (string)call("GetFieldXpath", new object[] { f })));

			// FindField follows the path from the template body, and any unknown step gives null.
			Func<string, XmlNode> find = xpath => (XmlNode)call("FindField", new object[] { template, xpath });
			Assert.Equal("名称", find("/G/S/NAME").Attributes["cnname"].Value);
			Assert.Null(find("/G/MISSING"));
			Assert.Null(find("/X/PHONE"));

			Func<string, string, string> validate = (xpath, value) => (string)call("ValidateFiled", new object[] { find(xpath).Attributes, value });
			// Rules run in order (required, then numeric, then length), and the first failure's
			// message is returned, or an empty string if none fails; " " counts as empty, "12a"
			// fails numeric, and "123456" fails length because 6 is over 5.
			Assert.Equal("为必填项", validate("/G/PHONE", " "));
			Assert.Equal("必须为数字", validate("/G/PHONE", "12a"));
			Assert.Equal("长度不得大于5", validate("/G/PHONE", "123456"));
			Assert.Equal("", validate("/G/PHONE", "12345"));
			// A non-numeric maxlength skips the length rule, so nine digits pass.
			Assert.Equal("", validate("/G/NOTE", "123456789"));

			// A group without dbidentify makes GetFieldXpath throw; reflection wraps the error in
			// TargetInvocationException.
			Assert.Throws<TargetInvocationException>(() => call("GetFieldXpath", new object[] { XElement.Parse("<body><group><field dbidentify=\"A\" /></group></body>").Element("group").Element("field") }));
		}

		[Fact]
		public void RepairTemplateHelper_Check_DamagedSoundAndMissing()
		{
			// Check reads the Section Tag of this fixed entry.
			const string entry = "be79a91d65e744aa9a6521e35c6704b7/BBA38EDD-F5A0-488A-93CD-B04B3114D546.docx.wpf.xml";
			string sound = BraridorDocPackageTests.Package(new Dictionary<string, string> { { entry, "<Section Tag=\"/TENDER_DOCUMENT/NAME\" />" } });
			string damaged = BraridorDocPackageTests.Package(new Dictionary<string, string> { { entry, "<Section Tag=\"/TENDER_DOCUMENT/BIDCOVER\" />" } });
			Assert.True(RepairTemplateHelper.Check(sound));
			Assert.False(RepairTemplateHelper.Check(damaged));
			// A path with no file throws exactly Exception, not a subclass.
			Assert.Throws<Exception>(() => RepairTemplateHelper.Check(BraridorDocPackageTests.NewPath()));
			// Repair reads the correct copies through Application.GetResourceStream (WPF), so it cannot run here.
		}

		[Fact]
		public void OpenListItemViewInfo_ShowContentByDataType_AndGetDataCarriesTheRecord()
		{
			var culture = Thread.CurrentThread.CurrentCulture;
			// The invariant culture fixes the decimal separator in the formatted values; the
			// thread's culture is restored afterwards.
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			try
			{
				Func<OpenListFieldDataType, string, string> show = (type, content) =>
					new OpenListItemViewInfo { FiledType = (int)type, Content = content }.ShowContent;
				// A rate is multiplied by 100 and shown with two decimals and " %", so 0.125 gives
				// "12.50 %"; an amount shows two decimals, and an empty amount stays empty; text
				// and time are shown as given.
				Assert.Equal("12.50 %", show(OpenListFieldDataType.费率, "0.125"));
				Assert.Equal("3.14", show(OpenListFieldDataType.金额, "3.14159"));
				Assert.Equal("", show(OpenListFieldDataType.金额, ""));
				Assert.Equal("90日历天", show(OpenListFieldDataType.文本, "90日历天"));
				Assert.Equal("2024-01-01 08:00:00", show(OpenListFieldDataType.时间, "2024-01-01 08:00:00"));
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
			}

			// The expected record read back shows 金额 stored as 1 in 数据类型.
			var record = new 开标一览表明细 { 序号 = 3, 显示名称 = "投标报价", 是否显示 = true, 数据类型 = (int)OpenListFieldDataType.金额, 系统内置字段 = true, 字段名 = "QUOTE", 内容 = "100" };
			var item = new OpenListItemViewInfo(record);
			var changed = new List<string>();
			item.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
			item.Content = "200";
			// Setting Content raises Content and then ShowContent, since ShowContent is derived
			// from it.
			Assert.Equal(new[] { "Content", "ShowContent" }, changed);
			// GetData builds a new record from the item, carrying the changed Content.
			var back = item.GetData();
			Assert.Equal(new object[] { 3, "投标报价", true, 1, true, "QUOTE", "200" },
				new object[] { back.序号, back.显示名称, back.是否显示, back.数据类型, back.系统内置字段, back.字段名, back.内容 });
		}
	}

	/// <summary>
	/// Changes the static UsbKey.KeyFile, so it runs with the other CertificateKey classes.
	/// </summary>
	[Collection("CertificateKey")]
	public class EditorFileEncryptTests
	{
		[Fact]
		public void FileEncrypt_EncryptThenDecrypt_GivesFileBack_TamperedOrWrongKeyFails()
		{
			BidLibraryTests.CreateAgency();
			string source = BraridorDocPackageTests.Package(new Dictionary<string, string> { { "data.xml", "<body>投标文件</body>" } });
			string folder = Directory.CreateDirectory(BraridorDocPackageTests.NewPath("")).FullName;
			string encrypted = Path.Combine(folder, "a.tbid"), target = BraridorDocPackageTests.NewPath("");
			const string key = "k3Y8pQ2z";

			Assert.True(FileEncrypt.Encrypt(source, encrypted, key));
			// Encrypt leaves only the .tbid in the folder, with no temp files beside it.
			Assert.Equal(new[] { encrypted }, Directory.GetFiles(folder));
			// Without a key argument, Decrypt uses the key stored in the package and writes the
			// target name plus ".bid".
			Assert.True(FileEncrypt.Decrypt(encrypted, target));
			Assert.Equal(File.ReadAllBytes(source), File.ReadAllBytes(target + ".bid"));

			// The key given by the caller is used instead of the one in the package; the target is overwritten.
			File.WriteAllBytes(target + ".bid", new byte[100000]);
			Assert.True(FileEncrypt.Decrypt(encrypted, target, key));
			Assert.Equal(File.ReadAllBytes(source), File.ReadAllBytes(target + ".bid"));
			// A failed decryption leaves no verified copy (named by a Guid) in the working folder.
			Func<string[]> verifiedCopies = () => Directory.GetFiles(Directory.GetCurrentDirectory()).Where(f => Guid.TryParse(Path.GetFileName(f), out _)).ToArray();
			var copies = verifiedCopies();
			Assert.False(FileEncrypt.Decrypt(encrypted, BraridorDocPackageTests.NewPath(""), "wrongkey"));
			Assert.Equal(copies, verifiedCopies());

			byte[] bytes = File.ReadAllBytes(encrypted);
			// Flipping one bit in the middle of the file makes Decrypt fail.
			bytes[bytes.Length / 2] ^= 1;
			File.WriteAllBytes(encrypted, bytes);
			Assert.False(FileEncrypt.Decrypt(encrypted, BraridorDocPackageTests.NewPath("")));

			// Signing the package fails (the target names a folder): no success, no temp files.
			Directory.CreateDirectory(Path.Combine(folder, "b.tbid"));
			Assert.False(FileEncrypt.Encrypt(source, Path.Combine(folder, "b.tbid"), key));
			// The failed Encrypt leaves only the earlier .tbid.
			Assert.Equal(new[] { encrypted }, Directory.GetFiles(folder));
		}

		[Fact]
		public void FileEncrypt_SignThenVerify_AndNoKeyRefuses()
		{
			BidLibraryTests.CreateAgency();
			string source = Path.GetTempFileName(), signed = Path.GetTempFileName(), target = Path.GetTempFileName();
			File.WriteAllText(source, "签名的文件");
			Assert.True(FileEncrypt.Sign(source, signed));
			// VerifySign writes the original content to the target.
			Assert.True(FileEncrypt.VerifySign(signed, target));
			Assert.Equal("签名的文件", File.ReadAllText(target));
			// A missing source file makes Sign return false.
			Assert.False(FileEncrypt.Sign(BraridorDocPackageTests.NewPath(".bid"), signed));

			string keyFile = UsbKey.KeyFile;
			// Pointing the key file at a missing path makes Sign and Encrypt refuse; the old path
			// is restored in finally because the setting is static.
			UsbKey.KeyFile = BraridorDocPackageTests.NewPath(".pfx");
			try
			{
				Assert.False(FileEncrypt.Sign(source, signed));
				string folder = Directory.CreateDirectory(BraridorDocPackageTests.NewPath("")).FullName;
				Assert.False(FileEncrypt.Encrypt(source, Path.Combine(folder, "a.tbid"), "k3Y8pQ2z"));
				// The refused Encrypt creates nothing in the folder.
				Assert.Empty(Directory.GetFiles(folder));
			}
			finally
			{
				UsbKey.KeyFile = keyFile;
			}
		}
	}
}
