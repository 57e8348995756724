/*
 * Builds the tenderer PDF of a bid package in two steps that share a temp folder. PrepareFile
 * renders the package document to main.pdf and extracts its PDF attachments. CreatePDFModelFile
 * then merges the attachments after the main pages and writes the result back into the package.
 * PrepareFile must run first, because its mainPdf path and attachment list are the inputs of the
 * second step.
 */
using Braridor.Doc.BidDocument.Controls.Export;
using Braridor.Doc.FileOperate;
using Braridor.Doc.Helper;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Braridor.Doc.BidDocument.Controls
{
    public static partial class BidEditHelper
    {
        /// <summary>
        /// 生成投标文件的准备：将文档排成主 PDF（mainPdf 返回其路径），取出附件 PDF
        /// （其它文件 OtherFiles/*.pdf，及第一信封以外的 PDF 投标清单），附在主 PDF 之后。
        /// </summary>
        public static List<AttachmentMapping> PrepareFile(EnvelopeType envelope, string bidPath, string tempDir, ref string mainPdf)
        {
            Directory.CreateDirectory(tempDir);
            mainPdf = Path.Combine(tempDir, "main.pdf");
            // pages is the page count of main.pdf. Each attachment is mapped to the last page
            // index, so all of them follow the main document: with 5 pages, PageIndex is 4, after
            // the fifth page.
            int pages = PdfExporter.Export(ExportDocument.Load(bidPath), mainPdf);

            // The tenderer bill is read only for envelopes other than the first; for the first
            // envelope only OtherFiles PDFs are attached.
            var bill = envelope != EnvelopeType.FirstEnvelope ? DocumentHelper.GetTendererBill(bidPath) : null;
            var list = new List<AttachmentMapping>();
            using (ZipFileHelper zip = new ZipFileHelper(bidPath))
            {
                var entries = zip.GetAllFileName().Where(n => n.StartsWith("OtherFiles/") && n.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase)).ToList();
                if (bill != null && !string.IsNullOrEmpty(bill.BqPath) && bill.BqPath.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
                    entries.Add(bill.BqPath);
                // IsExistsFile drops any listed path, such as the bill path, that names no entry
                // in the package.
                foreach (var entry in entries.Where(zip.IsExistsFile))
                {
                    // Each attachment gets a fresh name, so entries with the same file name in
                    // different folders don't overwrite each other.
                    string file = Path.Combine(tempDir, Guid.NewGuid().ToString("N") + ".pdf");
                    zip.ExtractFileToFile(entry, file);
                    list.Add(new AttachmentMapping { FilePath = file, PageIndex = pages - 1 });
                }
            }
            return list;
        }

        /// <summary>
        /// 合并主 PDF 与附件（附件在其 PageIndex 页之后），存入文件包的 Braridor_TendererDocument.pdf。
        /// progress 报告 0..100。
        /// </summary>
        public static void CreatePDFModelFile(string bidPath, string tempDir, string mainPdf, List<AttachmentMapping> atts, Action<double> progress)
        {
            string merged = Path.Combine(tempDir, Guid.NewGuid().ToString("N") + ".pdf");
            using (var output = new PdfDocument())
            using (var main = PdfReader.Open(mainPdf, PdfDocumentOpenMode.Import))
            {
                var parts = atts.Select(a => new { a.PageIndex, Doc = PdfReader.Open(a.FilePath, PdfDocumentOpenMode.Import) }).ToList();
                try
                {
                    // Page copying covers the first 90 percent of progress, and 100 is reported
                    // after the package is saved. Example: 8 main pages and 2 attachment pages
                    // give steps of 9 percent.
                    double total = main.PageCount + parts.Sum(p => p.Doc.PageCount);
                    int done = 0;
                    Action<PdfPage> add = page =>
                    {
                        output.AddPage(page);
                        done++;
                        progress(done * 90 / total);
                    };
                    for (int i = 0; i < main.PageCount; i++)
                    {
                        add(main.Pages[i]);
                        bool last = i == main.PageCount - 1;
                        // An attachment whose PageIndex lies past the last main page is appended
                        // after that page instead of being lost; an index below zero never
                        // matches.
                        foreach (var part in parts.Where(p => p.PageIndex == i || (last && p.PageIndex > i)))
                            foreach (PdfPage page in part.Doc.Pages) add(page);
                    }
                    output.Save(merged);
                }
                finally
                {
                    // The attachment documents are opened outside the using statements, so they
                    // are disposed here even when copying or saving fails.
                    foreach (var part in parts) part.Doc.Dispose();
                }
            }
            using (ZipFileHelper zip = new ZipFileHelper(bidPath))
            {
                // Stores the merged file under the package's tenderer PDF entry name; Save then
                // writes the package.
                zip.SaveFiletoZipFile(merged, DocumentHelper.TendererPdfEntry);
                zip.Save();
            }
            progress(100);
        }
    }
}
