/*
 * Exports a package document to Word or PDF, forces a full garbage collection, and hands out
 * unique cache paths under a given folder.
 */
using Braridor.Doc.BidDocument.Controls.Export;
using System;
using System.IO;

namespace Braridor.Doc.BidDocument.Controls
{
    /// <summary>
    /// 标书文档的导出与生成
    /// </summary>
    public static partial class BidEditHelper
    {
        /// <summary>
        /// 将文件包的文档（文字与表格）导出为目标扩展名（.docx 或 .pdf）所示的格式
        /// </summary>
        public static void ExportOtherFormatFile(string packagePath, string targetPath)
        {
            var doc = ExportDocument.Load(packagePath);
            // The extension is lower-cased, so .PDF and .Docx are accepted; any other extension,
            // or none, throws.
            string ext = Path.GetExtension(targetPath).ToLower();
            if (ext == ".docx")
                WordExporter.Export(doc, targetPath);
            else if (ext == ".pdf")
                PdfExporter.Export(doc, targetPath);
            else
                throw new NotSupportedException("不支持导出为" + ext + "格式。");
        }

        /// <summary>
        /// 内存回收
        /// </summary>
        public static void DoGC()
        {
            GC.Collect();
            // Waiting for finalizers and then collecting again also frees objects that were kept
            // alive only until their finalizers ran.
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        /// <summary>
        /// 建立临时目录，返回其中一个文件的路径（不含扩展名）
        /// </summary>
        public static string GetCachePath(string tempDir)
        {
            Directory.CreateDirectory(tempDir);
            // No file is created at the returned path; callers add their own extension.
            return Path.Combine(tempDir, Guid.NewGuid().ToString("N"));
        }
    }
}
