/*
 * Reads the tender project from a package by extracting one text entry from the zip and
 * deserializing it as XML into 招标项目.
 */
using System.IO;
using System.Xml.Serialization;
using Braridor.Doc.FileOperate;
using Braridor.Doc.Helper;
using Braridor.Doc.Model;

namespace Braridor.Doc.Editor.BLL.Helper
{
    /// <summary>
    /// 读出招标/投标数据文件包内的招标项目数据
    /// </summary>
    public static class TenderProjectHelper
    {
        public static 招标项目 Load(string packagePath)
        {
            string xml;
            using (var z = new ZipFileHelper(packagePath))
            {
                xml = z.ExtractTxtFileToString(DocumentHelper.TendereeProjectEntry);
            }
            // The zip is already closed at this point, and malformed XML makes Deserialize throw.
            return (招标项目)new XmlSerializer(typeof(招标项目)).Deserialize(new StringReader(xml));
        }
    }
}
