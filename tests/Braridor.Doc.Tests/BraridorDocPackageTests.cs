/*
 * Exercises the package layer on zip files built in temp folders. ZipFileHelper is checked for
 * saving, extracting, renaming and removing entries. DocumentHelper reads a package's type,
 * creation mode and envelope from its bidtype entry, its PDF entries and Tenderer_Project.xml.
 * EvalDataHelper and ReadPackageData read values from data.xml paths, and chapter bills are
 * imported and exported. The model classes round-trip through XmlSerializerHelper, and
 * DocumentEncryptHelper encrypts with the test certificate of BidLibraryTests. Package, Project,
 * Letter and Field build every input, so each case states its entries inline.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Bid.CertificateKey;
using Bid.Library;
using Bid.Library.CA;
using Braridor.Doc.FileOperate;
using Braridor.Doc.FileOperate.Model;
using Braridor.Doc.Helper;
using Braridor.Doc.Model;
using TenderCommLibrary;
using XMLDataOutput;
using Xunit;

namespace Braridor.Doc.Tests
{
	/// <summary>
	/// This class shares the collection with BidLibraryTests because both set the static UsbKey
	/// fields.
	/// </summary>
	[Collection("CertificateKey")]
	public class BraridorDocPackageTests
	{
		internal static string NewPath(string ext = ".bid")
		{
			return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ext);
		}

		/// <summary>
		/// Each key becomes an entry name and each value its text. An empty dictionary gives a
		/// package with no entries.
		/// </summary>
		internal static string Package(Dictionary<string, string> entries)
		{
			string path = NewPath();
			using (var zip = new ZipFileHelper(path))
			{
				foreach (var item in entries)
					zip.SaveStringToFile(item.Key, item.Value);
			}
			return path;
		}

		/// <summary>
		/// One letter detail is made per letterTypes value. Each detail has the duration 180日历天 and
		/// one quote of 1234.5. The XML becomes the Tenderer_Project.xml entry.
		/// </summary>
		private static string Project(int mode, bool doubleEnv, params int[] letterTypes)
		{
			var project = new 投标工程
			{
				招标项目名称 = "某道路工程",
				标段名称 = "一标段",
				投标人名称 = "某建设公司",
				投标文件创建方式 = mode,
				联系电话 = "13800000000",
				投标函 = new 投标工程投标函
				{
					是否采用双信封投标 = doubleEnv,
					投标函明细 = letterTypes.Select(t => new 投标工程投标函投标函明细
					{
						投标函类型 = t,
						投标工期 = "180日历天",
						投标报价汇总 = new List<投标报价明细> { new 投标报价明细 { 报价类别 = "01", 投标报价方式 = "01", 投标报价小写 = 1234.5m } }
					}).ToList()
				}
			};
			return SerializeHelper.SaveXmlFromObj(project);
		}

		[Fact]
		public void ZipFileHelper_SaveExtractRenameRemove()
		{
			string path = NewPath(), source = Path.GetTempFileName(), target = Path.GetTempFileName();
			File.WriteAllText(source, "file content");
			using (var zip = new ZipFileHelper(path))
			{
				zip.SaveStringToFile("a/text.txt", "中文内容");
				zip.SaveStreamtoZipFile("stream.bin", new MemoryStream(new byte[] { 1, 2, 3 }));
				zip.SaveFiletoZipFile(source, "file.txt");
				zip.CreatePathtoZipFile("folder");
				zip.Save();
				// Saving the same name after Save replaces the content, so the reopened entry
				// reads 新内容.
				zip.SaveStringToFile("a/text.txt", "新内容");
			}
			using (var zip = new ZipFileHelper(path))
			{
				Assert.Equal("新内容", zip.ExtractTxtFileToString("a/text.txt"));
				// A missing entry yields an empty string rather than an exception.
				Assert.Equal("", zip.ExtractTxtFileToString("missing"));
				// The folder is stored as a directory entry with a trailing slash.
				Assert.True(zip.IsExistsFile("folder/"));
				// The names are sorted ordinally because their listed order is not part of the
				// contract.
				Assert.Equal(new[] { "a/text.txt", "file.txt", "folder/", "stream.bin" }, zip.GetAllFileName().OrderBy(n => n, StringComparer.Ordinal).ToArray());
				var ms = new MemoryStream();
				zip.ExtractFileToStream("stream.bin", ms);
				// ExtractFileToStream leaves the stream rewound to 0.
				Assert.Equal(0, ms.Position);
				Assert.Equal(new byte[] { 1, 2, 3 }, ms.ToArray());
				zip.ExtractFileToFile("file.txt", target);
				Assert.Equal("file content", File.ReadAllText(target));

				// Renaming the prefix "a/" moves a/text.txt to b/text.txt, as the checks below
				// show. Removing a missing entry does not throw.
				zip.RenameEntity("a/", "b/");
				zip.RemoveFile("file.txt");
				zip.RemoveFile("missing");
			}
			using (var zip = new ZipFileHelper(path))
			{
				Assert.False(zip.IsExistsFile("a/text.txt"));
				Assert.Equal("新内容", zip.ExtractTxtFileToString("b/text.txt"));
				Assert.False(zip.IsExistsFile("file.txt"));
			}
		}

		[Fact]
		public void DocumentHelper_TellsTypeModeAndEnvelope()
		{
			var bid = Package(new Dictionary<string, string> { { "bidtype", "tb" }, { "Tenderer_Project.xml", Project(0, false, 0) } });
			var tbid = Package(new Dictionary<string, string> { { "bidtype", "tb" }, { "Braridor_TendererDocument.pdf", "%PDF" }, { "Tenderer_Project.xml", Project(0, true, 1) } });
			var common = Package(new Dictionary<string, string> { { "bidtype", "tb" }, { "Braridor_TendererDocument.pdf", "%PDF" }, { "Tenderer_Project.xml", Project(1, true, 2) } });
			var tender = Package(new Dictionary<string, string> { { "bidtype", "zb" } });
			var zbid = Package(new Dictionary<string, string> { { "bidtype", "zb" }, { "Braridor_TendereeDocument.pdf", "%PDF" } });
			var unknown = Package(new Dictionary<string, string> { { "main.xml", "<main />" } });

			// bid (tb, mode 0, single envelope) is a TendererFile. Adding
			// Braridor_TendererDocument.pdf with a double envelope makes tbid a SealedBidFile.
			// common has the same PDF but mode 1 and is still a TendererFile.
			Assert.Equal(EnumFileType.TendererFile, DocumentHelper.GetPackageFileType(bid));
			Assert.Equal(EnumFileType.SealedBidFile, DocumentHelper.GetPackageFileType(tbid));
			Assert.Equal(EnumFileType.TendererFile, DocumentHelper.GetPackageFileType(common));
			Assert.Equal(EnumFileType.TeddererFile, DocumentHelper.GetPackageFileType(tender));
			Assert.Equal(EnumFileType.SealTeddererFile, DocumentHelper.GetPackageFileType(zbid));
			// With no bidtype entry, GetPackageFileType throws exactly Exception; Assert.Throws
			// does not accept subclasses.
			Assert.Throws<Exception>(() => DocumentHelper.GetPackageFileType(unknown));

			Assert.Equal(0, DocumentHelper.GetFileCreateMode(bid));
			Assert.Equal(1, DocumentHelper.GetFileCreateMode(common));
			// A single envelope gives Default. Double with letter type 1 gives FirstEnvelope, and
			// type 2 gives SecondEnvelope. A package without Tenderer_Project.xml gives None.
			Assert.Equal(EnvelopeType.Default, DocumentHelper.GetEnvType(bid));
			Assert.Equal(EnvelopeType.FirstEnvelope, DocumentHelper.GetEnvType(tbid));
			Assert.Equal(EnvelopeType.SecondEnvelope, DocumentHelper.GetEnvType(common));
			Assert.Equal(EnvelopeType.None, DocumentHelper.GetEnvType(tender));
			Assert.False(DocumentHelper.GetIsDoubleEnv(bid));
			Assert.True(DocumentHelper.GetIsDoubleEnv(tbid));
			Assert.Equal("某建设公司", DocumentHelper.GetTendererFileBaseInfo(common).TendererName);

			var letter = BidLetterReader.Read(bid);
			Assert.True(letter.CompletedSuccessfully);
			Assert.Equal("180日历天", letter.Content.Duration);
			// The price is formatted with f2 plus 元, so 1234.5 gives "1234.50元" in the current
			// culture's decimal separator.
			Assert.Equal(1234.5m.ToString("f2") + "元", letter.Content.TenderPrice);
			// A tender package has no tenderer project, and reading its letter fails without
			// throwing.
			Assert.False(BidLetterReader.Read(tender).CompletedSuccessfully);
		}

		/// <summary>
		/// data.xml 中投标函组 /TENDERER_DOCUMENT/T_D_FJS_BIDLETTER 及其内容
		/// </summary>
		private static string Letter(string fields)
		{
			return "<body><group dbidentify=\"TENDERER_DOCUMENT\"><group dbidentify=\"T_D_FJS_BIDLETTER\">" + fields + "</group></group></body>";
		}

		private static string Field(string id, string value)
		{
			return "<field dbidentify=\"" + id + "\">" + value + "</field>";
		}

		[Fact]
		public void EvalDataHelper_GetPathInerTextByGroupsAndField()
		{
			var doc = new System.Xml.XmlDocument();
			doc.LoadXml(Letter("<group dbidentify=\"QUOTE\">" + Field("01", "1000.50") + "</group>" + Field("DURATION", "90日历天")));
			const string letter = "/TENDERER_DOCUMENT/T_D_FJS_BIDLETTER/";
			// The path walks the two letter groups, then the QUOTE group, then field 01.
			Assert.Equal("1000.50", EvalDataHelper.GetPathInerText(doc, letter + "QUOTE/01"));
			Assert.Equal("90日历天", EvalDataHelper.GetPathInerText(doc, letter + "DURATION"));
			// 没有的报价类别、按字段找的组（QUOTE）、空路径都为空串
			Assert.Equal(string.Empty, EvalDataHelper.GetPathInerText(doc, letter + "QUOTE/02"));
			Assert.Equal(string.Empty, EvalDataHelper.GetPathInerText(doc, letter + "QUOTE"));
			Assert.Equal(string.Empty, EvalDataHelper.GetPathInerText(doc, ""));
			// With a trailing slash, the letter path still selects a node.
			Assert.NotNull(EvalDataHelper.SelectDataNode(doc, letter, false));
		}

		[Fact]
		public void DocumentHelper_ChaptersBillsAndLetter()
		{
			var chapterId = Guid.NewGuid();
			var option = new TendereeDocumentBaseDataOptionInfo
			{
				ProjectName = "某道路工程",
				Chapters = new List<TendereeDocumentChapterInfo> { new TendereeDocumentChapterInfo { UniqueId = chapterId, ChapterName = "一标段", HasTbf = true, BqPath = "bills/1.cjz" } }
			};
			string data = Letter(Field("TENDERERNAME", "某建设公司") + Field("CHAPTERNAME", "一标段")
				+ "<group dbidentify=\"QUOTE\">" + Field("01", "1000.50") + "</group>" + Field("QUOTECAPITAL", "壹仟元伍角") + Field("DURATION", "90日历天"));
			// bqtype names the bill format. The chapter's BqPath points at an entry that exists
			// and the chapter has HasTbf set, and together these give ExistedBq below.
			var path = Package(new Dictionary<string, string>
			{
				{ "bidtype", "tb" }, { "bqtype", "Cjz" }, { "projectInfo.xml", SerializeHelper.SaveXmlFromObj(option) },
				{ "bills/1.cjz", "cjz" }, { "data.xml", data }
			});

			Assert.Equal(BqType.Cjz, DocumentHelper.GetPackageBqType(path));
			var chapter = DocumentHelper.GetBidChapters(path).Single();
			Assert.Equal(chapterId, chapter.UniqueId);
			Assert.True(chapter.ExistedBq);

			string pricing = Path.GetTempFileName();
			File.WriteAllText(pricing, "tenderer bill");
			// The imported pricing file is what GetTendererBill then returns for the same chapter
			// UniqueId. Exporting its BqPath gives the written text back.
			Assert.True(DocumentHelper.ImportTendererBq(path, chapter, pricing, BqType.Cjz).CompletedSuccessfully);
			var bill = DocumentHelper.GetTendererBill(path);
			Assert.Equal(chapterId, bill.UniqueId);
			string exported = Path.GetTempFileName();
			Assert.True(DocumentHelper.ExportFileFromBid(path, bill.BqPath, exported).CompletedSuccessfully);
			Assert.Equal("tenderer bill", File.ReadAllText(exported));
			// An entry that does not exist fails without throwing.
			Assert.False(DocumentHelper.ExportFileFromBid(path, "missing", exported).CompletedSuccessfully);

			// Tenderer name, amount and period come from the letter fields in data.xml, with
			// "1000.50" in QUOTE/01 read as 1000.50m. data.xml has no project name field here, so
			// the project name must come from projectInfo.xml.
			MainInfo info = ReadPackageData.GetLocalTenderValue(path);
			Assert.Equal("某建设公司", info.TendererName);
			Assert.Equal("某道路工程", info.ProjectName);
			Assert.Equal(1000.50m, info.Amount);
			Assert.Equal("90日历天", info.Period);
			Assert.Equal("一标段", DocumentHelper.GetTendererFileBaseInfo(path).ChapterName);

			// A tender package without the bid-letter group still names its project, from its data option.
			var noLetter = Package(new Dictionary<string, string> { { "projectInfo.xml", SerializeHelper.SaveXmlFromObj(option) }, { "data.xml", "<body><field dbidentify=\"TENDERER_DOCUMENT\" /></body>" } });
			info = ReadPackageData.GetLocalTenderValue(noLetter);
			Assert.Equal("某道路工程", info.ProjectName);
			Assert.Null(info.TendererName);
			// An empty package still gives an info object, with a null ProjectName.
			Assert.Null(ReadPackageData.GetLocalTenderValue(Package(new Dictionary<string, string>())).ProjectName);
			// data.xml that is not XML gives null instead.
			Assert.Null(ReadPackageData.GetLocalTenderValue(Package(new Dictionary<string, string> { { "data.xml", "not xml" } })));
		}

		[Fact]
		public void Model_RoundTripThroughXmlSerializerHelper()
		{
			var project = new 招标项目
			{
				数据类型 = 2,
				是否启用报价评审 = true,
				招标工程 = new 招标项目招标工程
				{
					评标办法 = new 招标项目招标工程评标办法 { 一信封 = new List<评审项> { new 评审项 { 序号 = 1, 评审项名称 = "形式评审", 评审项明细 = new List<评审项评审项明细> { new 评审项评审项明细 { 评审因素 = "签字", 标准分 = 2.5m } } } } },
					招标控制价 = new 招标项目招标工程招标控制价 { 价款形式 = 0, 招标控制价小写 = 99.9m },
					开标一览表 = new 开标一览表 { 一信封 = new List<开标一览表明细> { new 开标一览表明细 { 显示名称 = "投标报价", 数据类型 = (int)OpenListFieldDataType.金额 } } }
				}
			};
			// The XML from SerializeHelper must load through XmlSerializerHelper, keeping nested
			// lists, decimals and the enum stored as an int.
			var back = (招标项目)XmlSerializerHelper.Deserialize(SerializeHelper.SaveXmlFromObj(project), typeof(招标项目));
			Assert.Equal(2, back.数据类型);
			Assert.True(back.是否启用报价评审);
			Assert.Equal(2.5m, back.招标工程.评标办法.一信封[0].评审项明细[0].标准分);
			Assert.Equal(99.9m, back.招标工程.招标控制价.招标控制价小写);
			Assert.Equal(OpenListFieldDataType.金额, (OpenListFieldDataType)back.招标工程.开标一览表.一信封[0].数据类型);

			var path = Package(new Dictionary<string, string> { { "Tenderee_Project.xml", SerializeHelper.SaveXmlFromObj(project) } });
			// A package whose only entry is Tenderee_Project.xml is read as TBIDFile.
			Assert.Equal(PakcageDataType.TBIDFile, DocumentHelper.GetPakcageDataType(path));
		}

		[Fact]
		public void DocumentEncryptHelper_EncryptThenDecrypt()
		{
			// The test certificate of BidLibraryTests, served by the certificate key stand-in.
			string pfx = Path.Combine(Path.GetTempPath(), "braridordoc-test.pfx");
			File.WriteAllBytes(pfx, Convert.FromBase64String(BidLibraryTests.TestPfx));
			UsbKey.KeyFile = pfx;
			UsbKey.Password = "test123";
			// As in CreateAgency, the subject is read from a first CFCA agency.
			string subject = Bid.Library.CA.Helper.Create(Issuer.CFCA).Content.GetSubject();

			var data = Letter(Field("PROJECTNAME", "某道路工程") + Field("CHAPTERNAME", "一标段"));
			var package = Package(new Dictionary<string, string> { { "bidtype", "tb" }, { "data.xml", data } });
			string encrypted = NewPath(".p7s"), decrypted = NewPath(), decrypted2 = NewPath();
			string key = EncryptHelper.CreateDesPassword();

			// The package is encrypted with a fresh DES key for that certificate subject.
			Assert.True(DocumentEncryptHelper.Encrypt(package, encrypted, key, subject).CompletedSuccessfully);
			// Decrypting with a null key must still give back the package bytes exactly. A wrong
			// key below must fail.
			var result = DocumentEncryptHelper.Decrypt(encrypted, decrypted, null);
			Assert.True(result.CompletedSuccessfully, result.Exception?.Message);
			Assert.Equal(File.ReadAllBytes(package), File.ReadAllBytes(decrypted));

			// Decrypting with the explicit key through FileEncryptHelper gives the same bytes.
			Braridor.Doc.FileEncryptHelper.FileEncryptHelper.Instance.Decrypt(encrypted, decrypted2, key);
			Assert.Equal(File.ReadAllBytes(package), File.ReadAllBytes(decrypted2));
			string chapter, projectId;
			// The chapter comes from CHAPTERNAME in data.xml. The projectId out value receives the
			// PROJECTNAME field, here the project name.
			Braridor.Doc.FileEncryptHelper.FileEncryptHelper.Instance.GetChapterName(encrypted, out chapter, out projectId);
			Assert.Equal("一标段", chapter);
			Assert.Equal("某道路工程", projectId);

			Assert.False(DocumentEncryptHelper.Decrypt(encrypted, NewPath(), "wrongkey").CompletedSuccessfully);
		}
	}
}
