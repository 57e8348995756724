/*
 * Builds a MainInfo from the bid letter group in a package's data.xml. Each field goes through
 * Text, which reads LetterPath plus a child path and turns blank text into null. The quote and
 * creation date are then parsed from text, and a missing project name falls back to the package's
 * document data option.
 */
using System;
using System.Xml;
using Braridor.Doc.FileOperate;
using Braridor.Doc.Helper;

namespace XMLDataOutput
{
    /// <summary>
    /// 从文件包的 data.xml 读取投标函（/TENDERER_DOCUMENT/T_D_FJS_BIDLETTER 组下各字段，路径见 EvalDataHelper.SelectDataNode）
    /// </summary>
    public class ReadPackageData
    {
        private const string LetterPath = "/TENDERER_DOCUMENT/T_D_FJS_BIDLETTER";

        /// <summary>
        /// 投标函；没有 data.xml 或没有投标函时读不到的字段为空（项目名称取文件包的数据选项），data.xml 不能解析时为 null
        /// </summary>
        public static MainInfo GetLocalTenderValue(string packagePath)
        {
            // Left empty when data.xml is blank; the field lookups then run against an empty
            // document.
            XmlDocument doc = new XmlDocument();
            using (ZipFileHelper zip = new ZipFileHelper(packagePath))
            {
                string xml = zip.ExtractTxtFileToString("data.xml");
                try
                {
                    if (!string.IsNullOrWhiteSpace(xml))
                        doc.LoadXml(xml);
                }
                catch (XmlException)
                {
                    // Malformed XML returns null for the whole result, and the using block still
                    // disposes the zip.
                    return null;
                }
            }

            var info = new MainInfo
            {
                TendererName = Text(doc, "TENDERERNAME"),
                ProjectName = Text(doc, "PROJECTNAME"),
                ChapterName = Text(doc, "CHAPTERNAME"),
                TendereeName = Text(doc, "TENDEREENAME"),
                TheLegalRepresentative = Text(doc, "LEGALREPRESENTATIVE"),
                Address = Text(doc, "ADDRESS"),
                PostCode = Text(doc, "POSTCODE"),
                Telephone = Text(doc, "TELEPHONE"),
                Fax = Text(doc, "FAX"),
                WebSite = Text(doc, "WEBSITE"),
                AmountZh = Text(doc, "QUOTECAPITAL/01") ?? Text(doc, "QUOTECAPITAL"),
                DepositAmount = Text(doc, "DEPOSIT"),
                DepositAmountZh = Text(doc, "DEPOSITCAPITAL"),
                Period = Text(doc, "DURATION"),
                TargetQuality = Text(doc, "QUALITY"),
                Remark = Text(doc, "REMARK")
            };
            // Example: with QUOTE/01 absent and QUOTE "1234.50", Amount becomes 1234.50 under a
            // culture with '.' decimals; non-numeric or missing text leaves Amount null.
            decimal amount;
            // 报价可按报价类别存（QUOTE/01），也可是一个 QUOTE 字段
            if (decimal.TryParse(Text(doc, "QUOTE/01") ?? Text(doc, "QUOTE"), out amount))
                info.Amount = amount;
            DateTime date;
            // Parsed with the current culture; unparseable or missing text leaves CreateDate null.
            if (DateTime.TryParse(Text(doc, "CREATEDATE"), out date))
                info.CreateDate = date;
            if (info.ProjectName == null)
            {
                var option = FileOperate.GetDocumentDataOption(packagePath);
                if (option != null)
                    info.ProjectName = option.ProjectName;
            }
            return info;
        }

        /// <summary>
        /// 投标函下字段的文本，没有或为空时为 null
        /// </summary>
        private static string Text(XmlDocument doc, string path)
        {
            string text = EvalDataHelper.GetPathInerText(doc, LetterPath + "/" + path);
            // Blank text becomes null, so the ?? fallbacks in the initializer move on to the next
            // path; any other text is trimmed.
            return string.IsNullOrWhiteSpace(text) ? null : text.Trim();
        }
    }
}
