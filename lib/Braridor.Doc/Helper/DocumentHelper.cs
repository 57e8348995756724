/*
 * Answers questions about a bid or tender package, a zip whose entries are named by the constants
 * below. Each public method opens the package by path through ZipFileHelper, reads one or a few
 * entries and disposes the zip before returning. XML entries go through the private Read
 * overloads, which treat a blank entry as absent. Several answers chain: file type depends on
 * creation mode, and double-envelope falls back from Tenderer_Project.xml to EvalMethod.xml. Base
 * info and phone fall back from document data to the project. ImportTendererBq is the only method
 * that writes into the package.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bid.BqFileExt.Model;
using Bid.Library;
using Braridor.Doc.FileOperate;
using Braridor.Doc.Model;
using XMLDataOutput;

namespace Braridor.Doc.Helper
{
    /// <summary>
    /// 文件包（zip）查询。包内各项：
    /// bidtype            "zb" 招标文件，"tb" 投标文件；
    /// Braridor_TendererDocument.pdf / Braridor_TendereeDocument.pdf  生成的 PDF：有它的 tb 包为 .tbid
    ///                    （创建方式 1 的通用投标文件除外，其 PDF 即正文），有它的 zb 包为 .zbid；
    /// Tenderer_Project.xml  投标工程：创建方式（投标文件创建方式，1 通用）、投标函（单/双信封，
    ///                    只剩第一或第二信封的投标函时为该信封）、联系电话；
    /// Tenderee_Project.xml  招标项目（数据类型即 PakcageDataType）；
    /// EvalMethod.xml     评标办法（有它为 BidEvaluationMode.Data）；
    /// projectInfo.xml    标段及招标清单（FileOperate.Model）；TendererBillFile.xml 投标清单；
    /// Fixed_Unit_Price.xml 固定单价；bqtype 清单格式（BqType 名称，没有时有 BraridorTBBills.tbf/.xml 为 Tbf）；
    /// openlisttype       开标一览表显示方式 "01".."07"；sealedbid 为 "true" 时为暗标项目；
    /// data.xml           文档数据（按 dbidentify 嵌套的 group/field），投标函在组 /TENDERER_DOCUMENT/T_D_FJS_BIDLETTER。
    /// </summary>
    public static class DocumentHelper
    {
        public const string BidTypeEntry = "bidtype";
        public const string TendererPdfEntry = "Braridor_TendererDocument.pdf";
        public const string TendereePdfEntry = "Braridor_TendereeDocument.pdf";
        public const string TendererProjectEntry = "Tenderer_Project.xml";
        public const string TendereeProjectEntry = "Tenderee_Project.xml";
        public const string EvalMethodEntry = "EvalMethod.xml";
        public const string TendererBillEntry = "TendererBillFile.xml";
        public const string FixedUnitPriceEntry = "Fixed_Unit_Price.xml";
        public const string BqTypeEntry = "bqtype";
        public const string OpenListTypeEntry = "openlisttype";
        public const string SealedBidEntry = "sealedbid";

        /// <summary>
        /// A blank or whitespace-only entry returns null. Deserialization errors are not caught
        /// here, so each caller decides whether bad XML means failure or absence.
        /// </summary>
        private static T Read<T>(ZipFileHelper zip, string entry) where T : class
        {
            string xml = zip.ExtractTxtFileToString(entry);
            if (string.IsNullOrWhiteSpace(xml))
                return null;
            return SerializeHelper.DeserializeFormString<T>(xml);
        }

        /// <summary>
        /// Opens its own zip for a single read; code that needs several entries from one package
        /// uses the zip overload instead.
        /// </summary>
        private static T Read<T>(string path, string entry) where T : class
        {
            using (ZipFileHelper zip = new ZipFileHelper(path))
            {
                return Read<T>(zip, entry);
            }
        }

        /// <summary>
        /// The result is trimmed, so a stored value with trailing whitespace or a line break still
        /// compares equal.
        /// </summary>
        private static string ReadText(string path, string entry)
        {
            using (ZipFileHelper zip = new ZipFileHelper(path))
            {
                return zip.ExtractTxtFileToString(entry).Trim();
            }
        }

        /// <summary>
        /// A missing or unreadable Tenderer_Project.xml yields 0, the same value as a 范本 file.
        /// </summary>
        private static int GetFileCreateMode(ZipFileHelper zip)
        {
            投标工程 project;
            try
            {
                project = Read<投标工程>(zip, TendererProjectEntry);
            }
            catch (Exception)
            {
                project = null;
            }
            return project == null ? 0 : project.投标文件创建方式;
        }

        /// <summary>
        /// 文件包类型；不是招标或投标文件包时抛出异常
        /// </summary>
        public static EnumFileType GetPackageFileType(string path)
        {
            using (ZipFileHelper zip = new ZipFileHelper(path))
            {
                // The marker is trimmed and lower-cased, so "TB" and " tb" both match.
                string side = zip.ExtractTxtFileToString(BidTypeEntry).Trim().ToLower();
                if (side == "tb")
                    return GetFileCreateMode(zip) != 1 && zip.IsExistsFile(TendererPdfEntry) ? EnumFileType.SealedBidFile : EnumFileType.TendererFile;
                if (side == "zb")
                    return zip.IsExistsFile(TendereePdfEntry) ? EnumFileType.SealTeddererFile : EnumFileType.TeddererFile;
            }
            // Reached for any other marker, after leaving the using block has disposed the zip.
            throw new Exception("未知文件格式。");
        }

        /// <summary>
        /// 创建方式：0 范本，1 通用（无数据标）
        /// </summary>
        public static int GetFileCreateMode(string path)
        {
            using (ZipFileHelper zip = new ZipFileHelper(path))
            {
                return GetFileCreateMode(zip);
            }
        }

        /// <summary>
        /// 投标工程（Tenderer_Project.xml），没有或读取失败时为 null
        /// </summary>
        public static 投标工程 GetTendererProject(string path)
        {
            try
            {
                return Read<投标工程>(path, TendererProjectEntry);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 信封：没有投标工程为 None；单信封或双信封的两个投标函都在为 Default；只剩一个信封的投标函时为该信封
        /// </summary>
        public static EnvelopeType GetEnvType(string path)
        {
            投标工程 project = GetTendererProject(path);
            if (project == null)
                return EnvelopeType.None;
            if (project.投标函 == null || !project.投标函.是否采用双信封投标 || project.投标函.投标函明细 == null)
                return EnvelopeType.Default;
            // Example: a double-envelope project with letter types [1] gives FirstEnvelope and [2]
            // gives SecondEnvelope. Types [1, 2], or only type 0 letters, give Default.
            bool first = project.投标函.投标函明细.Any(item => item.投标函类型 == 1);
            bool second = project.投标函.投标函明细.Any(item => item.投标函类型 == 2);
            if (first && !second)
                return EnvelopeType.FirstEnvelope;
            if (second && !first)
                return EnvelopeType.SecondEnvelope;
            return EnvelopeType.Default;
        }

        /// <summary>
        /// 项目是否采用双信封
        /// </summary>
        public static bool GetIsDoubleEnv(string path)
        {
            投标工程 project = GetTendererProject(path);
            // The project's flag wins whenever the letter section exists, even when it is false.
            // EvalMethod.xml is read only without it, and its read errors are not caught.
            if (project != null && project.投标函 != null)
                return project.投标函.是否采用双信封投标;
            评标办法 method = GetEvalMethod(path);
            return method != null && method.是否采用双信封报价;
        }

        /// <summary>
        /// 是否暗标项目
        /// </summary>
        public static bool IsSealedBid(string path)
        {
            // The comparison ignores case; any other value is false.
            return ReadText(path, SealedBidEntry).Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 开标一览表显示方式 "01".."07"，没有时为空串
        /// </summary>
        public static string GetBidOpeningDisplayMode(string path)
        {
            return ReadText(path, OpenListTypeEntry);
        }

        /// <summary>
        /// 报价类别的名称
        /// </summary>
        public static string GetPriceTypeNameByCode(string code)
        {
            // Example: code "02" gives "报价类别02".
            return "报价类别" + code;
        }

        /// <summary>
        /// 招标项目的数据类型
        /// </summary>
        public static PakcageDataType GetPakcageDataType(string path)
        {
            // Unlike the tenderer project, a missing Tenderee_Project.xml is an error. 数据类型 is
            // cast directly, so its codes must line up with PakcageDataType.
            招标项目 project = Read<招标项目>(path, TendereeProjectEntry);
            if (project == null)
                throw new Exception("未知文件格式。");
            return (PakcageDataType)project.数据类型;
        }

        public static BidEvaluationMode GetEvaluationMode(string path)
        {
            using (ZipFileHelper zip = new ZipFileHelper(path))
            {
                // Only the presence of EvalMethod.xml decides the mode; its content is not read.
                return zip.IsExistsFile(EvalMethodEntry) ? BidEvaluationMode.Data : BidEvaluationMode.None;
            }
        }

        /// <summary>
        /// 评标办法（EvalMethod.xml），没有时为 null
        /// </summary>
        public static 评标办法 GetEvalMethod(string path)
        {
            return Read<评标办法>(path, EvalMethodEntry);
        }

        /// <summary>
        /// 投标清单，没有时为 null
        /// </summary>
        public static TendererBillInfo GetTendererBill(string path)
        {
            return Read<TendererBillInfo>(path, TendererBillEntry);
        }

        public static BqType GetPackageBqType(string path)
        {
            using (ZipFileHelper zip = new ZipFileHelper(path))
            {
                // A stored name goes through Enum.Parse, which is case-sensitive and also accepts
                // numeric text such as "2"; an unknown name throws. Without the entry, either
                // BraridorTBBills file means Tbf.
                string type = zip.ExtractTxtFileToString(BqTypeEntry).Trim();
                if (type != string.Empty)
                    return (BqType)Enum.Parse(typeof(BqType), type);
                if (zip.IsExistsFile("BraridorTBBills.tbf") || zip.IsExistsFile("BraridorTBBills.xml"))
                    return BqType.Tbf;
                return BqType.None;
            }
        }

        /// <summary>
        /// 标段（projectInfo.xml）
        /// </summary>
        public static List<DocumentChapterInfo> GetBidChapters(string path)
        {
            // Chapters come from the document data option; a null option or chapter list gives an
            // empty list, not null.
            var option = FileOperate.FileOperate.GetDocumentDataOption(path);
            var list = new List<DocumentChapterInfo>();
            if (option == null || option.Chapters == null)
                return list;
            using (ZipFileHelper zip = new ZipFileHelper(path))
            {
                foreach (var chapter in option.Chapters)
                {
                    // A null BqPath becomes an empty string, which skips the zip lookup and leaves
                    // ExistedBq false.
                    string bqPath = chapter.BqPath ?? string.Empty;
                    list.Add(new DocumentChapterInfo
                    {
                        UniqueId = chapter.UniqueId,
                        ChapterName = chapter.ChapterName,
                        BqPath = bqPath,
                        ExistedBq = bqPath != string.Empty && zip.IsExistsFile(bqPath)
                    });
                }
            }
            return list;
        }

        /// <summary>
        /// 导入标段的投标报价文件（.CJZ 或 .PDF），替换原有的投标清单
        /// </summary>
        public static ResultInfo ImportTendererBq(string path, DocumentChapterInfo chapter, string pricingFilePath, BqType type)
        {
            try
            {
                using (ZipFileHelper zip = new ZipFileHelper(path))
                {
                    // The package keeps one bidder bill, so the file named by the previous
                    // TendererBillFile.xml is removed first. Switching between .pdf and .cjz
                    // therefore leaves no old file behind.
                    TendererBillInfo old = Read<TendererBillInfo>(zip, TendererBillEntry);
                    if (old != null && !string.IsNullOrEmpty(old.BqPath))
                        zip.RemoveFile(old.BqPath);
                    var bill = new TendererBillInfo
                    {
                        UniqueId = chapter.UniqueId,
                        BqPath = "tendererBill" + (type == BqType.Pdf ? ".pdf" : ".cjz")
                    };
                    zip.SaveFiletoZipFile(pricingFilePath, bill.BqPath);
                    // The index entry is written after the bill file, so it names a file already
                    // saved in the package.
                    zip.SaveStringToFile(TendererBillEntry, SerializeHelper.SerializeToString(bill));
                }
                return new ResultInfo();
            }
            catch (Exception ex)
            {
                return new ResultInfo(ex);
            }
        }

        /// <summary>
        /// 把包内文件导出到 targetFile
        /// </summary>
        public static ResultInfo ExportFileFromBid(string path, string entryPath, string targetFile)
        {
            try
            {
                using (ZipFileHelper zip = new ZipFileHelper(path))
                {
                    // entryPath is the name inside the package; any exception is returned in the
                    // result.
                    zip.ExtractFileToFile(entryPath, targetFile);
                }
                return new ResultInfo();
            }
            catch (Exception ex)
            {
                return new ResultInfo(ex);
            }
        }

        public static IEnumerable<FixedUnitPrice> GetFixedUnitPrices(string path)
        {
            var prices = Read<FixedUnitPriceCollection>(path, FixedUnitPriceEntry);
            // A missing entry gives an empty list rather than null.
            return prices == null ? new List<FixedUnitPrice>() : prices.Items;
        }

        /// <summary>
        /// 项目、标段和投标人名称：通用文件取投标工程，范本文件取投标函
        /// </summary>
        public static TendererFileBaseInfo GetTendererFileBaseInfo(string path)
        {
            // Mode 1 files skip the document data. For other files the letter data is preferred
            // and the project is the fallback.
            MainInfo letter = GetFileCreateMode(path) == 1 ? null : ReadPackageData.GetLocalTenderValue(path);
            if (letter != null)
                return new TendererFileBaseInfo { ProjectName = letter.ProjectName, ChapterName = letter.ChapterName, TendererName = letter.TendererName };
            // A missing project becomes an empty one, so the result is never null, though its
            // names may be.
            投标工程 project = GetTendererProject(path) ?? new 投标工程();
            return new TendererFileBaseInfo { ProjectName = project.招标项目名称, ChapterName = project.标段名称, TendererName = project.投标人名称 };
        }

        /// <summary>
        /// 投标人联系电话
        /// </summary>
        public static string GetTendererTel(string path)
        {
            // A non-empty phone from the document data wins regardless of creation mode; without a
            // project the result is an empty string.
            MainInfo letter = ReadPackageData.GetLocalTenderValue(path);
            if (letter != null && !string.IsNullOrEmpty(letter.Telephone))
                return letter.Telephone;
            投标工程 project = GetTendererProject(path);
            return project == null ? string.Empty : project.联系电话;
        }
    }
}
