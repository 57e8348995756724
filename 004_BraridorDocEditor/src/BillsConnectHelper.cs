/*
 * Static helpers that inspect and update bid document packages read through ZipFileHelper. Most
 * checks first read the "filetype" entry and accept only "fanben" packages, then deserialize
 * projectInfo.xml into chapter data. IsHaveZbBills uses that data to check that every chapter has
 * a bill list, and BillsConnect, through TwoTbfConnect, turns the chapters into ChaptersInfo rows.
 * UpdateTBFile and UpdateFile copy entries from an update package into a target package;
 * UpdateTBFile first checks the filetype and, through isUpdate, the "tenderfilever" text, and then
 * ConversionFile copies the main, template and release entries plus every entry under one fixed
 * folder. The class holds no shared state, and each package is opened in its own using block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Bid.BqFile;
using TenderCommLibrary;
using Braridor.Doc.FileOperate;
using Braridor.Doc.FileOperate.Model;
using Bid.Framework.Xpf;

namespace Braridor.Doc.Editor
{
    /// <summary>
    /// 投标清单关联操作类、
    /// </summary>
    public static class BillsConnectHelper
    {
        /// <summary>
        /// Name of the package entry holding the project's chapter data, read by IsHaveZbBills and
        /// TwoTbfConnect.
        /// </summary>
        const string S_ProjectXmlFileString = "projectInfo.xml";

        /// <summary>
        /// Checks that the package at currentPath can be imported; the only return is true, and
        /// every failed check throws an Exception whose message says which check failed. The
        /// package must have a "filetype" entry equal to "fanben" and a non-blank projectInfo.xml
        /// that deserializes with at least one chapter, and every chapter must have HasTbf set.
        /// </summary>
        public static bool IsHaveZbBills(string currentPath)
        {
            using (ZipFileHelper zipFileHelp = new ZipFileHelper(currentPath))
            {
                if (zipFileHelp.IsExistsFile("filetype"))//filetype中存放的是对象类型 
                {
                    string filetype = zipFileHelp.ExtractTxtFileToString("filetype");
                    if (filetype == "fanben")
                    {
                        string projectXmlString = zipFileHelp.ExtractTxtFileToString(S_ProjectXmlFileString);
                        if (!string.IsNullOrWhiteSpace(projectXmlString))
                        {
                            TendereeDocumentBaseDataOptionInfo bodyOptionInfo = TenderCommLibrary.XmlSerializerHelper.Deserialize(projectXmlString, typeof(TendereeDocumentBaseDataOptionInfo)) as TendereeDocumentBaseDataOptionInfo;
                            if (bodyOptionInfo != null && bodyOptionInfo.Chapters != null && bodyOptionInfo.Chapters.Count > 0)
                            {
                                foreach (TendereeDocumentChapterInfo chapelinfo in bodyOptionInfo.Chapters)
                                {
                                    // The loop stops at the first chapter without a bill list.
                                    // With chapters A (HasTbf true) and B (false), the message
                                    // names B, and any chapters after B are not checked.
                                    if (!chapelinfo.HasTbf)
                                    {
                                        throw new Exception(string.Format("{0} 标段,没有工程量清单,不能导入", chapelinfo.ChapterName));
                                    }
                                }
                                return true;
                            }
                            else
                            {
                                throw new Exception("获取招标文件标段失败,不能导入");
                            }
                        }
                        else
                        {
                            throw new Exception("文件格式不正确,无法打开projectInfo.xml");
                        }
                    }
                    else
                    {
                        throw new Exception("非范本文件不能导入");
                    }
                }
                else
                {
                    throw new Exception("文件格式不正确,无法发现filetype");
                }
            }
        }

        /// <summary>
        /// 获取范本文件的标段清单信息
        /// </summary>
        /// <param name="currentPath">当前文件路径</param>
        /// <returns></returns>
        public static List<ChaptersInfo> BillsConnect(string currentPath)
        {
            // Returns the chapter rows for a "fanben" package. When the filetype entry is missing
            // or holds another value, it shows a message and returns null, so callers must handle
            // null.
            using (ZipFileHelper zipFileHelp = new ZipFileHelper(currentPath))
            {
                if (zipFileHelp.IsExistsFile("filetype"))//filetype中存放的是对象类型 
                {
                    string filetype = zipFileHelp.ExtractTxtFileToString("filetype");
                    if (filetype == "fanben")
                    {
                        // TwoTbfConnect opens the same path with its own ZipFileHelper while this
                        // one is still open. Its null result, from a blank or chapterless
                        // projectInfo.xml, is passed through without any message.
                        return TwoTbfConnect(currentPath);
                    }
                    else
                    {
                        AppClient.ShowMsg("非范本文件不能关联清单文件!");
                        return null;
                    }
                }
                else
                {
                    AppClient.ShowMsg("未知文件!");
                    return null;
                }
            }
        }
        /// <summary>
        /// 二制式清单关联操作
        /// </summary>
        /// <param name="currentPath"></param>
        private static List<ChaptersInfo> TwoTbfConnect(string currentPath)
        {
            TendereeDocumentBaseDataOptionInfo bodyOptionInfo = null;//投标文件基础数据                
            List<ChaptersInfo> chaptersList = new List<ChaptersInfo>();//招标文件的标段信息列表
            using (ZipFileHelper zipFileHelp = new ZipFileHelper(currentPath))
            {
                // The method returns null rather than an empty list when this text is blank, when
                // it does not deserialize to a TendereeDocumentBaseDataOptionInfo, or when it
                // lists no chapters. A non-null result therefore always has at least one row.
                string projectXmlString = zipFileHelp.ExtractTxtFileToString(S_ProjectXmlFileString);//投标文件基础数据

                if (!string.IsNullOrWhiteSpace(projectXmlString))
                {
                    bodyOptionInfo = TenderCommLibrary.XmlSerializerHelper.Deserialize(projectXmlString, typeof(TendereeDocumentBaseDataOptionInfo)) as TendereeDocumentBaseDataOptionInfo;
                    if (bodyOptionInfo != null && bodyOptionInfo.Chapters != null && bodyOptionInfo.Chapters.Count > 0)
                    {
                        foreach (TendereeDocumentChapterInfo chapterInfo in bodyOptionInfo.Chapters)
                        {
                            ChaptersInfo chaptersInfo = new ChaptersInfo();
                            chaptersInfo.ChapterName = chapterInfo.ChapterName;//标段名字
                            // BqName holds the chapter's UniqueId as text, not a name.
                            chaptersInfo.BqName = chapterInfo.UniqueId.ToString();//清单id
                            // IsBqFile is display text: "存在" when HasTbf is true and "不存在"
                            // otherwise.
                            chaptersInfo.IsBqFile = chapterInfo.HasTbf == true ? "存在" : "不存在";//是否有清单
                            chaptersList.Add(chaptersInfo);
                        }
                        return chaptersList;
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// 完全更新投标文件
        /// </summary>
        /// <param name="zbfilepath"></param>
        /// <param name="updatefilepath"></param>
        public static void UpdateTBFile(string zbfilepath, string updatefilepath,int number)
        {
            // Copies the update package at updatefilepath into the package at zbfilepath, with
            // number choosing which main entry is used (see ConversionFile). Nothing is copied
            // when zbfilepath's filetype contains "feifanben" or when isUpdate rejects its
            // "tenderfilever" text. Any exception from these checks or from the copy is caught and
            // shown as one message, and the method returns normally either way.
            try
            {
                using (ZipFileHelper zipFileHelp = new ZipFileHelper(zbfilepath))
                {
                    if (zipFileHelp.ExtractTxtFileToString("filetype").Contains("feifanben"))
                    {
                        return;
                    }
                    string tenderfilever = zipFileHelp.ExtractTxtFileToString("tenderfilever");
                    if (!isUpdate(tenderfilever)) return;
                }
                // The package at zbfilepath is released when the using block above ends, before
                // ConversionFile opens the same path again to write into it.
                ConversionFile(zbfilepath, updatefilepath, number);
            }
            catch
            {
                AppClient.ShowMsg("投标文件更新失败！");
            }
        }
        /// <summary>
        /// 范本典型更新投标文件
        /// </summary>
        /// <param name="tbfilepath"></param>
        /// <param name="updatefilepath"></param>
        /// <returns></returns>
        public static bool UpdateFile(string tbfilepath, string updatefilepath)
        {
            // Copies each entry of updatefilepath whose lowercased path contains the fixed folder
            // name into tbfilepath under the same entry name, opening tbfilepath once per entry.
            // Returns true when the loop finishes, including when no entry matches, and false on
            // any exception.
            try
            {
                using (ZipFileHelper zipFileHelp = new ZipFileHelper(updatefilepath))
                {
                    foreach (string file in zipFileHelp.GetAllFileName())
                    {
                        // This is a substring test on the lowercased path, so the folder name
                        // matches at any depth and in any letter case.
                        if (file.ToLower().Contains("be79a91d65e744aa9a6521e35c6704b7/"))
                        {
                            using (Stream Content = new MemoryStream())
                            {
                                zipFileHelp.ExtractFileToStream(file, Content);
                                using (ZipFileHelper zipFileHelp1 = new ZipFileHelper(tbfilepath))
                                {
                                    zipFileHelp1.SaveStreamtoZipFile(file, Content);
                                }
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 文件更新
        /// </summary>
        /// <param name="zbfilepath"></param>
        /// <param name="updatefilepath"></param>
        private static void ConversionFile(string zbfilepath, string updatefilepath,int number)
        {
            // Entries are read into memory while updatefilepath is open and are written to
            // zbfilepath after it is closed. A stream stays null when its entry is missing.
            MemoryStream main = null;
            MemoryStream mainall = null;
            MemoryStream template = null;
            MemoryStream rel = null;
            using (ZipFileHelper zipFileHelp = new ZipFileHelper(updatefilepath))
            {
                // number picks the source for main.xml: 1 reads main1.xml, 2 reads main2.xml and 0
                // reads main.xml. The chosen entry is always written to zbfilepath as main.xml,
                // and any other number leaves main null.
                if (number == 1)
                {
                    if (zipFileHelp.IsExistsFile("main1.xml"))
                    {
                        main = new MemoryStream();
                        zipFileHelp.ExtractFileToStream("main1.xml", main);
                    }
                } else if (number== 2)
                {
                    if (zipFileHelp.IsExistsFile("main2.xml"))
                    {
                        main = new MemoryStream();
                        zipFileHelp.ExtractFileToStream("main2.xml", main);
                    }
                } else if (number == 0)
                {
                    if (zipFileHelp.IsExistsFile("main.xml"))
                    {
                        main = new MemoryStream();
                        zipFileHelp.ExtractFileToStream("main.xml", main);
                    }
                }
                    
                if (zipFileHelp.IsExistsFile("mainall.xml"))
                {
                    mainall = new MemoryStream();
                    zipFileHelp.ExtractFileToStream("mainall.xml", mainall);
                }
                if (zipFileHelp.IsExistsFile("release"))
                {
                    rel = new MemoryStream();
                    zipFileHelp.ExtractFileToStream("release", rel);
                }
                if (zipFileHelp.IsExistsFile("template.xml"))
                {
                    template = new MemoryStream();
                    zipFileHelp.ExtractFileToStream("template.xml", template);
                }
                // Entries under the fixed folder are copied at once, opening zbfilepath once per
                // entry, so they reach zbfilepath before the four entries written below.
                foreach (string file in zipFileHelp.GetAllFileName())
                {
                    if (file.ToLower().Contains("be79a91d65e744aa9a6521e35c6704b7/"))
                    {
                        using (Stream Content = new MemoryStream())
                        {
                            zipFileHelp.ExtractFileToStream(file, Content);
                            using (ZipFileHelper zipFileHelp1 = new ZipFileHelper(zbfilepath))
                            {
                                zipFileHelp1.SaveStreamtoZipFile(file, Content);
                            }
                        }
                    }
                }
            }
            // These four entries are written after the update package is released. A null stream
            // from a missing entry is passed on as it is.
            using (ZipFileHelper zipFileHelp1 = new ZipFileHelper(zbfilepath))
            {
                zipFileHelp1.SaveStreamtoZipFile("main.xml", main);
                zipFileHelp1.SaveStreamtoZipFile("mainall.xml", mainall);
                zipFileHelp1.SaveStreamtoZipFile("template.xml", template);
                zipFileHelp1.SaveStreamtoZipFile("release", rel);
            }
            main?.Dispose();
            mainall?.Dispose();
            template?.Dispose();
        }

        /// <summary>
        /// Reads BraridorTBBills.xml from the package and passes it to TendereeCompare.
        /// </summary>
        public static bool IsMaterialParallelism(string path)
        {
            // The stream is disposed once TendereeCompare.isMaterialParallelism returns, so the
            // comparison has to finish reading it within that call.
            using (ZipFileHelper zipFileHelp = new ZipFileHelper(path))
            {
                MemoryStream stream = new MemoryStream();
                zipFileHelp.ExtractFileToStream("BraridorTBBills.xml", stream);
                bool Parallelism = TendereeCompare.isMaterialParallelism(stream);
                stream.Dispose();
                return Parallelism;
            }
        }

        /// <summary>
        /// Returns a static flag read from TendererCompare; nothing in this class sets it.
        /// </summary>
        public static bool IsCheckTheListPrice()
        {
            return TendererCompare.IsCheckTheListPrice;
        }

        /// <summary>
        /// False when the version text contains any of "jianli", "junqu", "ah", "bixuan", "zcb" or
        /// "braridor_dz" anywhere, otherwise true. For example, "xx_ah_1" gives false and "abc"
        /// gives true. A null value throws.
        /// </summary>
        public static bool isUpdate(string str)
        {
            if (!(!str.Contains("jianli") && !str.Contains("junqu") && !str.Contains("ah")
                && !str.Contains("bixuan") && !str.Contains("zcb")) || str.Contains("braridor_dz")) return false;
            else return true;
        }

        public static Braridor.Doc.BidDocument.Controls.Model.TenderPersonnelInformation GetTenderPersonnelInformation(string bidPath)
        {
            // When the package has no "tenderpersonnel" entry, the method returns this
            // default-constructed object instead of null.
            Braridor.Doc.BidDocument.Controls.Model.TenderPersonnelInformation tenderPersonnelInformation = new Braridor.Doc.BidDocument.Controls.Model.TenderPersonnelInformation();
            System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(Braridor.Doc.BidDocument.Controls.Model.TenderPersonnelInformation));
            using (Stream stream = new MemoryStream())
            {
                using (ZipFileHelper zipFileHelp = new ZipFileHelper(bidPath))
                {
                    if (zipFileHelp.IsExistsFile("tenderpersonnel"))
                    {
                        zipFileHelp.ExtractFileToStream("tenderpersonnel", stream);
                        // DTD processing is ignored and no XmlResolver is set, so the reader loads
                        // no DTDs or external entities while deserializing.
                        System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                        settings.DtdProcessing = System.Xml.DtdProcessing.Ignore;
                        settings.XmlResolver = null;
                        using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(stream, settings))
                        {
                            tenderPersonnelInformation = (Braridor.Doc.BidDocument.Controls.Model.TenderPersonnelInformation)ser.Deserialize(reader);
                        }
                    }
                }
            }
            return tenderPersonnelInformation;
        }
    }

    /// <summary>
    /// 标段信息类
    /// </summary>
    [Serializable]
    public class ChaptersInfo
    {
        /// <summary>
        /// 标段名
        /// </summary>
        public string ChapterName { get; set; }
        /// <summary>
        /// 清单名
        /// </summary>
        public string BqName { get; set; }
        /// <summary>
        /// 是否有清单
        /// </summary>
        public string IsBqFile { get; set; }
    }
}
