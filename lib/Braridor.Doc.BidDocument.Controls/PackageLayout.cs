using Braridor.Doc.FileOperate;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Braridor.Doc.BidDocument.Controls
{
    /// <summary>
    /// Where the document lives in a bid package. main.xml lists the chapters as file elements
    /// (name="&lt;guid&gt;.docx"); each chapter is a FlowDocument in XAML in the entry
    /// "be79a91d65e744aa9a6521e35c6704b7/&lt;name&gt;.wpf.xml", its pictures under
    /// "&lt;entry without .wpf.xml&gt;.files/". data.xml holds the field values: under its root,
    /// group elements and field elements, each named by its dbidentify attribute, so a field's path
    /// is "/GROUP/.../FIELD"; a repeated group (a tagged table) has one group element per row.
    /// </summary>
    internal static class PackageLayout
    {
        public const string DocFolder = "be79a91d65e744aa9a6521e35c6704b7";
        public const string ChapterSuffix = ".wpf.xml";
        public const string MainEntry = "main.xml";
        public const string DataEntry = "data.xml";

        /// <summary>
        /// The chapter entries in the order main.xml gives (without main.xml: every chapter entry).
        /// </summary>
        public static List<string> GetChapterEntries(ZipFileHelper zip)
        {
            if (zip.IsExistsFile(MainEntry))
            {
                var main = XDocument.Parse(zip.ExtractTxtFileToString(MainEntry));
                return main.Descendants("file").Where(f => f.Attribute("name") != null)
                    .Select(f => DocFolder + "/" + f.Attribute("name").Value + ChapterSuffix)
                    .Where(zip.IsExistsFile).ToList();
            }
            return zip.GetAllFileName().Where(n => n.StartsWith(DocFolder + "/") && n.EndsWith(ChapterSuffix))
                .OrderBy(n => n).ToList();
        }
    }
}
