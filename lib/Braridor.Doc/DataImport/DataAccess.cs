/*
 * Reads one certificate's local credit data package, whose path GetZipFileName derives from the
 * certificate number. Each read opens the zip, reads one entry and disposes it again. Each read
 * first checks that the file exists, since ZipFileHelper would otherwise create an empty package
 * at that path. A missing package or entry reads as empty: no template, an unloaded data document,
 * or false for an attachment.
 */
using System.IO;
using System.Xml;
using Bid.Library;
using Braridor.Doc.FileOperate;

namespace Braridor.Doc.DataImport
{
    /// <summary>
    /// 证书对应的本地资信数据包（zip）：template.xml 为模板，data.xml 为资信数据，
    /// TxtFiles/ 下为富文本附件（XamlPackage）。
    /// </summary>
    public class DataAccess
    {
        public const string TemplateFile = "template.xml";
        public const string DataFile = "data.xml";

        public DataAccess(string SN)
        {
            zipFileName = GetZipFileName(SN);
        }

        /// <summary>
        /// 数据包路径。
        /// </summary>
        public string zipFileName { get; set; }

        public static string GetZipFileName(string SN)
        {
            string name = SN ?? string.Empty;
            // Each character not allowed in file names becomes an underscore; for example, "A/B:1"
            // maps to A_B_1.zip. A null number maps to ".zip".
            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');
            string folder = Path.Combine(ClientConfiguration.AppFolder_Data, "CreditData");
            // Creating the folder here lets callers such as the downloader write to the returned
            // path directly; it does nothing if the folder already exists.
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name + ".zip");
        }

        /// <summary>
        /// 模板；没有数据包或模板时为 null。
        /// </summary>
        public XmlDocument ReadTemplateXml()
        {
            string xml = ReadText(TemplateFile);
            if (string.IsNullOrWhiteSpace(xml))
                return null;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc;
        }

        /// <summary>
        /// 资信数据；没有数据时 InnerXml 为空串。
        /// </summary>
        public XmlDocument ReadDataXml()
        {
            XmlDocument doc = new XmlDocument();
            string xml = ReadText(DataFile);
            // An empty or blank entry leaves the document unloaded, with no DocumentElement,
            // instead of returning null.
            if (!string.IsNullOrWhiteSpace(xml))
                doc.LoadXml(xml);
            return doc;
        }

        /// <summary>
        /// 把 folder/key 附件写入 output；没有该附件时返回 false。
        /// </summary>
        public bool LoadSteam(string folder, string key, Stream output)
        {
            if (!File.Exists(zipFileName))
                return false;
            // The entry name joins folder and key with '/'; for example, folder TxtFiles and key
            // abc give TxtFiles/abc.
            string entry = folder + "/" + key;
            using (ZipFileHelper zip = new ZipFileHelper(zipFileName))
            {
                if (!zip.IsExistsFile(entry))
                    return false;
                using (Stream stream = zip.GetStreamByFileName(entry))
                {
                    // Writes at the output's current position and leaves it at the end, so the
                    // caller rewinds before reading.
                    stream.CopyTo(output);
                }
            }
            return true;
        }

        private string ReadText(string entry)
        {
            if (!File.Exists(zipFileName))
                return string.Empty;
            using (ZipFileHelper zip = new ZipFileHelper(zipFileName))
            {
                return zip.ExtractTxtFileToString(entry);
            }
        }
    }
}
