/*
 * Reads the tenderee's base data from the projectInfo.xml entry of a package and deserializes it
 * into TendereeDocumentBaseDataOptionInfo.
 */
using Braridor.Doc.FileOperate.Model;
using TenderCommLibrary;

namespace Braridor.Doc.FileOperate
{
    public static class FileOperate
    {
        public const string ProjectInfoEntry = "projectInfo.xml";

        /// <summary>
        /// 招标人提供的文件基础数据（projectInfo.xml），没有时为 null
        /// </summary>
        public static TendereeDocumentBaseDataOptionInfo GetDocumentDataOption(string packagePath)
        {
            using (ZipFileHelper zip = new ZipFileHelper(packagePath))
            {
                string xml = zip.ExtractTxtFileToString(ProjectInfoEntry);
                // ZipFileHelper reads a missing entry as an empty string, so a missing entry and a
                // blank one both give null; a result of another type also gives null through the
                // as cast.
                if (string.IsNullOrWhiteSpace(xml))
                    return null;
                return XmlSerializerHelper.Deserialize(xml, typeof(TendereeDocumentBaseDataOptionInfo)) as TendereeDocumentBaseDataOptionInfo;
            }
        }
    }
}
