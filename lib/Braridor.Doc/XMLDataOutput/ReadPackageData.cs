using System;
using System.Xml;
using Braridor.Doc.FileOperate;

namespace XMLDataOutput
{
    /// <summary>
    /// 从文件包的 data.xml 读取投标函（/TENDERER_DOCUMENT/T_D_FJS_BIDLETTER 下各字段）
    /// </summary>
    public class ReadPackageData
    {
        private const string LetterPath = "/TENDERER_DOCUMENT/T_D_FJS_BIDLETTER";

        /// <summary>
        /// 投标函；没有 data.xml、不能解析或没有投标函时为 null
        /// </summary>
        public static MainInfo GetLocalTenderValue(string packagePath)
        {
            XmlDocument doc = new XmlDocument();
            using (ZipFileHelper zip = new ZipFileHelper(packagePath))
            {
                string xml = zip.ExtractTxtFileToString("data.xml");
                if (string.IsNullOrWhiteSpace(xml))
                    return null;
                try
                {
                    doc.LoadXml(xml);
                }
                catch (XmlException)
                {
                    return null;
                }
            }
            XmlNode letter = doc.SelectSingleNode(LetterPath);
            if (letter == null)
                return null;

            var info = new MainInfo
            {
                TendererName = Text(letter, "TENDERERNAME"),
                ProjectName = Text(letter, "PROJECTNAME"),
                ChapterName = Text(letter, "CHAPTERNAME"),
                TendereeName = Text(letter, "TENDEREENAME"),
                TheLegalRepresentative = Text(letter, "LEGALREPRESENTATIVE"),
                Address = Text(letter, "ADDRESS"),
                PostCode = Text(letter, "POSTCODE"),
                Telephone = Text(letter, "TELEPHONE"),
                Fax = Text(letter, "FAX"),
                WebSite = Text(letter, "WEBSITE"),
                AmountZh = Text(letter, "QUOTECAPITAL"),
                DepositAmount = Text(letter, "DEPOSIT"),
                DepositAmountZh = Text(letter, "DEPOSITCAPITAL"),
                Period = Text(letter, "DURATION"),
                TargetQuality = Text(letter, "QUALITY"),
                Remark = Text(letter, "REMARK")
            };
            decimal amount;
            if (decimal.TryParse(Text(letter, "QUOTE"), out amount))
                info.Amount = amount;
            DateTime date;
            if (DateTime.TryParse(Text(letter, "CREATEDATE"), out date))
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
        /// 子节点的文本，没有或为空时为 null
        /// </summary>
        private static string Text(XmlNode letter, string path)
        {
            XmlNode node = letter.SelectSingleNode(path);
            if (node == null || string.IsNullOrWhiteSpace(node.InnerText))
                return null;
            return node.InnerText.Trim();
        }
    }
}
