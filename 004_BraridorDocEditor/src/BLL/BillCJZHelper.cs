/*
 * Static helpers that take bill-of-quantities files out of a bid package and then show, export or
 * remove them, plus OperResult for reporting outcomes. The two show methods follow the same path.
 * They pick a file extension from the package's BqType and build a unique temp path in the cache
 * folder. An AsyncWorker exports the bill to that path, and the completion callback either opens
 * the file with ViewBqFile or shows the worker's error. ViewBqFile runs the ZtbFileExplorer tool
 * for CJZ files, after ending any copy that is already running, and opens a modal PdfViewWindow
 * for any other type. ClearBill and ExportTendererBill work synchronously from the package's
 * tenderer bill info.
 */
using Bid.Framework.Xpf;
using Bid.Library;
using System;
using System.Diagnostics;
using Braridor.Doc.Helper;
using System.Windows;
using Braridor.Doc.FileOperate;
using System.IO;
using System.Runtime.InteropServices;
using Braridor.Doc.BidDocument.Controls;
using Bid.Controls.Xpf;

namespace Braridor.Doc.Editor.BLL
{
    /// <summary>
    /// 投标清单文件帮助方法
    /// </summary>
    public class BillCJZHelper
    {
        private static string _tendererFileName = "tendererBill.cjz";
        private static string _TendeeBillListFileName = "TendeeBillInfoList.xml";
        private static string _ChapterBillRelation = "TendererChapterBillRelation.xml";

        /// <summary>
        /// 查看投标清单文件
        /// </summary>
        /// <param name="packetPath">投标文件路径</param>
        public static void ShowTBBill(string packetPath, BidModuleControl mc)
        {
            try
            {
                // The package's BqType picks the temp extension: Pdf gives ".PDF" and every other
                // type gives ".CJZ", which is the extension ViewBqFile requires for the Cjz type.
                BqType bqType = DocumentHelper.GetPackageBqType(packetPath);
                string fileEx = ".CJZ";
                if (bqType == BqType.Pdf)
                {
                    fileEx = ".PDF";
                }
                // The path is fixed before the worker starts, so the export and the viewer in the
                // callback use the same file.
                string tempFile = GetTempFilePath(fileEx);

                AsyncWorker caw = new AsyncWorker(delegate
                  {
                      try
                      {
                          // A missing bill info or an empty BqPath is turned into an exception, so
                          // the callback reports "未找到投标清单文件。" through the worker's failure path.
                          TendererBillInfo billinfo = DocumentHelper.GetTendererBill(packetPath);
                          if (billinfo == null || string.IsNullOrEmpty(billinfo.BqPath))
                              throw new Exception("未找到投标清单文件。");

                          ResultInfo result = DocumentHelper.ExportFileFromBid(packetPath, billinfo.BqPath, tempFile);
                          if (!result.CompletedSuccessfully)
                              throw result.Exception;
                      }
                      catch (Exception ex)
                      {
                          throw ex;
                      }
                  });
                mc.RunAsync(caw, delegate(AsyncWorker caw1)
                {
                    // Only a Completed status opens the file; any other status shows the message
                    // of the worker's exception, with the control's window as owner.
                    if (caw1.Status == AsyncWorkerStatus.Completed)
                    {
                        ViewBqFile(tempFile, bqType, Window.GetWindow(mc));
                    }
                    else
                        AppClient.ShowMsg(Window.GetWindow(mc), caw1.Exception.Message);
                });
            }
            catch (Exception ex)
            {
                // This catch handles failures raised before the worker is handed to RunAsync, such
                // as reading the package type.
                AppClient.ShowMsg(ex.Message);
            }
        }
        /// <summary>
        /// Deletes the tenderer bill entry from the package and saves TendererBillFile.xml again
        /// with an empty BqPath, so later reads find no bill. If no bill is recorded, it returns
        /// without changing anything.
        /// </summary>
        public static void ClearBill(string packetPath)
        {
            TendererBillInfo billinfo = DocumentHelper.GetTendererBill(packetPath);
            if (billinfo == null || string.IsNullOrEmpty(billinfo.BqPath))
                return;
            using (ZipFileHelper helper = new ZipFileHelper(packetPath))
            {
                // The entry is removed before BqPath is cleared, because the path is needed to
                // find the entry.
                helper.RemoveFile(billinfo.BqPath);
                billinfo.BqPath = string.Empty;
                helper.SaveStringToFile("TendererBillFile.xml", SerializeHelper.SerializeToString<TendererBillInfo>(billinfo));
            }
        }
        /// <summary>
        /// 查看招标清单文件
        /// </summary>
        /// <param name="packetPath">文件包路径</param>
        /// <param name="billName">清单名称，如"招标控制价"</param>
        public static void ShowZBBill(string packetPath, string billName, BidModuleControl mc)
        {
            // An empty bill name is reported as "尚未导入招标控制价" and the package is never opened.
            if (string.IsNullOrEmpty(billName))
            {
                string msg = string.Format("尚未导入{0}", "招标控制价");
                AppClient.ShowMsg(msg);
                return;
            }
            // The owner window is resolved here and captured, and the success callback uses it.
            Window parent = Window.GetWindow(mc);
            BqType bqType= DocumentHelper.GetPackageBqType(packetPath);
            string fileEx = ".CJZ";
            if (bqType == BqType.Pdf)
            {
                fileEx = ".PDF";
            }
            string tempFile = GetTempFilePath(fileEx);
            AsyncWorker caw = new AsyncWorker(delegate
            {
                // billName is used directly as the path of the entry inside the package.
                ResultInfo result = DocumentHelper.ExportFileFromBid(packetPath, billName, tempFile);
                if (!result.CompletedSuccessfully)
                    throw result.Exception;
            });
            mc.RunAsync(caw, delegate(AsyncWorker caw1)
            {
                if (caw1.Status == AsyncWorkerStatus.Completed)
                {
                    ViewBqFile(tempFile,bqType, parent);
                }
                else
                    AppClient.ShowMsg(Window.GetWindow(mc), "获取文件失败：" + caw1.Exception.Message);
            });
        }
        /// <summary>
        /// Reports the outcome instead of throwing. With a recorded bill, Result follows the
        /// export's success. With no bill, Result is false and MSG is "尚未导入投标报价！". Any exception
        /// becomes false plus its message.
        /// </summary>
        public static OperResult ExportTendererBill(string packetPath, string targetPath)
        {
            OperResult result = new OperResult();
            try
            {
                //取得文件包，投标人清单文件名
                TendererBillInfo billinfo = DocumentHelper.GetTendererBill(packetPath);
                if (billinfo != null && !string.IsNullOrEmpty(billinfo.BqPath))
                {
                    ResultInfo extR = DocumentHelper.ExportFileFromBid(packetPath, billinfo.BqPath, targetPath);
                    // MSG is "导出成功！" whenever the export carries no exception, for example (true,
                    // null) becomes (true, "导出成功！"); otherwise MSG is the exception's message.
                    result.SetMSG(extR.CompletedSuccessfully, extR.Exception == null ? "导出成功！" : extR.Exception.Message, null);
                }
                else
                {
                    result.SetMSG(false, "尚未导入投标报价！", null);
                }
            }
            catch (Exception ex)
            {
                result.SetMSG(false, ex.Message, null);
            }
            return result;
        }
        /// <summary>
        /// 查看清单文件
        /// </summary>
        /// <param name="bqFilePath">文件路经</param>
        /// <param name="bqType">1通用格式GG,2四川格式CJZ,3宜宾格式PDF</param>
        public static void ViewBqFile(string bqFilePath,BqType bqType, Window parnet = null)
        {
            try
            {
                // Only Cjz goes to the external tool; every other BqType opens the PDF window.
                if (bqType==BqType.Cjz)
                {
                    // The extension check ignores case, so "a.cjz" passes and "a.pdf" throws.
                    if (string.Compare(Path.GetExtension(bqFilePath), ".CJZ", true) != 0)
                        throw new Exception("文件格式不正确。");

                    // Every running ZtbFileExplorer is ended first, so only the copy started below
                    // stays open.
                    KillProcess("ZtbFileExplorer");

                    // Disposing the Process releases only the handle; the started tool keeps
                    // running.
                    using (Process prc = new Process())
                    {
                        prc.StartInfo.FileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tools", "ZtbFileExplorer.exe");
                        // The path is quoted so a folder path with spaces reaches the tool as a
                        // single argument.
                        prc.StartInfo.Arguments = string.Format("\"{0}\"", bqFilePath);
                        prc.Start();
                    }
                }else
                {
                    PdfViewWindow pdf = new PdfViewWindow(bqFilePath);
                    pdf.Owner = parnet;
                    // ShowDialog blocks until the viewer closes; when parnet is null the window
                    // has no owner.
                    pdf.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                // Any failure leaves as a plain Exception that carries the original message, which
                // is what callers display.
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// 杀死指定进程
        /// </summary>
        /// <param name="processName">进程名字</param>
        public static void KillProcess(string processName)
        {
            // The name is matched without ".exe". An exception from Kill is swallowed and ends the
            // loop.
            Process[] myproc = Process.GetProcessesByName(processName);
            try
            {
                foreach (Process item in myproc)
                {
                    item.Kill();
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 判断文件包是招标或投标
        /// </summary>
        private static FileType GetFileType(ZipFileHelper zipHelper)
        {
            string type = zipHelper.ExtractTxtFileToString("bidtype");
            if (type.ToLower() == "zb")
                return FileType.Tendee;
            else
                return FileType.Tenderer;
        }
        private static string GetTempFilePath(string fileEx)
        {
            string filePath = "";
            string folder = CacheHelper.CacheFolder;
            // For example, fileEx ".PDF" gives "<CacheFolder>\<new guid>.PDF", so each call gets a
            // fresh name.
            filePath = Path.Combine(folder, Guid.NewGuid().ToString() + fileEx);
            return filePath;
        }
    }
    /// <summary>
    /// 操作提示信息
    /// </summary>
    public class OperResult
    {
        private bool m_Result;
        /// <summary>
        /// 操作是否成功
        /// </summary>
        public bool Result
        {
            get { return m_Result; }
            set { m_Result = value; }
        }
        private string m_MSG;
        /// <summary>
        /// 返回的信息
        /// </summary>
        public string MSG
        {
            get { return m_MSG; }
            set { m_MSG = value; }
        }
        private object m_Data;
        /// <summary>
        /// 返回的数据
        /// </summary>
        public object Data
        {
            get { return m_Data; }
            set { m_Data = value; }
        }
        /// <summary>
        /// 返回结果构造
        /// </summary>
        public OperResult()
        {
            // A new result reads as failed with an empty message until SetMSG is called; Data
            // stays null.
            this.Result = false;
            this.MSG = "";
        }
        /// <summary>
        /// 设置结果信息
        /// </summary>
        public void SetMSG(bool result, string msg, object data = null)
        {
            // All three values are replaced; leaving out data resets Data to null.
            this.Result = result;
            this.MSG = msg;
            this.Data = data;
        }

    }
}
