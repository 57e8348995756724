/*
 * Detects and overwrites a fixed set of entries inside a zip-based package file. Check reads each
 * listed entry as text and returns false as soon as one contains the flag string. Repair replaces
 * every listed entry with the same-named file embedded in the application under
 * RepairTemplate/CorrectFiles. Both methods use the static list and flag set once in the static
 * constructor, and both throw when the package file does not exist.
 */
using Braridor.Doc.FileOperate;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace Braridor.Doc.Editor
{
    public sealed class RepairTemplateHelper
    {
        /// <summary>
        /// 错误出现的资源文件
        /// </summary>
        private static readonly List<string> ErrorFiles;

        /// <summary>
        /// 错误资源文件中的标志字符串
        /// </summary>
        private static readonly string ErrorFlag;

        static RepairTemplateHelper()
        {
            // The presence of this attribute text in an entry marks that entry as bad.
            ErrorFlag = "Tag=\"/TENDER_DOCUMENT/BIDCOVER\"";

            // Zip entry paths of the form folder/file. Repair relies on each having exactly one
            // '/' and takes the part after it as the resource name.
            ErrorFiles = new List<string>() { "be79a91d65e744aa9a6521e35c6704b7/709267F5-5B4E-41C4-B336-98247C60FDE7.docx.wpf.xml"
                ,"be79a91d65e744aa9a6521e35c6704b7/82A88E9C-F728-4EE6-9371-9C06233A0914.docx.wpf.xml"
                ,"be79a91d65e744aa9a6521e35c6704b7/FF01768A-C14D-468E-BF18-1F7013D82BFE.docx.wpf.xml"
                ,"be79a91d65e744aa9a6521e35c6704b7/494E21A8-E32D-4B6F-B815-7E5084806232.docx.wpf.xml"
                ,"be79a91d65e744aa9a6521e35c6704b7/BBA38EDD-F5A0-488A-93CD-B04B3114D546.docx.wpf.xml"
            };
        }

        public static bool Check(string tbPath)
        {
            if (!File.Exists(tbPath))
                throw new Exception("文件不存在。");

            using (ZipFileHelper zipFile = new ZipFileHelper(tbPath))
            {
                foreach (var item in ErrorFiles)
                {
                    // Returns at the first entry containing the flag, so later entries are not
                    // read.
                    var fileContent = zipFile.ExtractTxtFileToString(item);
                    if (fileContent.Contains(ErrorFlag))
                        return false;
                }
            }
            return true;
        }

        public static void Repair(string tbPath)
        {
            if (!File.Exists(tbPath))
                throw new Exception("文件不存在。");

            using (ZipFileHelper zipFile = new ZipFileHelper(tbPath))
            {
                foreach (var item in ErrorFiles)
                {
                    // For example
                    // "be79a91d65e744aa9a6521e35c6704b7/709267F5-5B4E-41C4-B336-98247C60FDE7.docx.wpf.xml"
                    // becomes "709267F5-5B4E-41C4-B336-98247C60FDE7.docx.wpf.xml".
                    var fileName = item.Split('/')[1];
                    var reString = string.Format("pack://application:,,,/Braridor.Doc.Editor;component/RepairTemplate/CorrectFiles/{0}", fileName);
                    using (var stream = Application.GetResourceStream(new Uri(reString, UriKind.RelativeOrAbsolute)).Stream)
                    {
                        if (stream != null)
                        {
                            using (StreamReader read = new StreamReader(stream))
                            {
                                string correctContent = read.ReadToEnd();
                                // An empty resource leaves the zip entry as it was.
                                if (!string.IsNullOrEmpty(correctContent))
                                {
                                    zipFile.SaveStringToFile(item, correctContent);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
