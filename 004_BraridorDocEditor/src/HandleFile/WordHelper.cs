/*
 * Renders a .docx as plain PDF pages. WordToPDF walks the body's top-level paragraphs and tables
 * in order and feeds their text to a PageWriter. The PageWriter draws onto A4 pages and starts a
 * new page when the next line or row would cross the bottom margin. Formatting and non-text
 * content are dropped, and text is wrapped character by character. A font resolver, installed once
 * for the process, maps every font request to one installed font file. Any exception, including a
 * missing font, comes back as a failed ResultInfo instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bid.Library;
using DocumentFormat.OpenXml.Packaging;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Braridor.Doc.Editor.HandleFile
{
    /// <summary>
    /// Word 转 PDF 的方式
    /// </summary>
    public enum WordToPdfMode
    {
        /// <summary>
        /// 正文按段落写出，表格按行列画成带边框的表格
        /// </summary>
        WriteTable_Normal
    }

    /// <summary>
    /// Word 文件处理
    /// </summary>
    public static class WordHelper
    {
        /// <summary>
        /// Page margin in points on every side; 56 pt is about 2 cm.
        /// </summary>
        private const double Margin = 56;
        private const double FontSize = 10.5;

        /// <summary>
        /// 把 .docx 的文字和表格写成 PDF（A4，按页宽折行）
        /// </summary>
        public static ResultInfo WordToPDF(string docxPath, string pdfPath, WordToPdfMode mode)
        {
            try
            {
                // Must run before the PageWriter is created, because its XFont field needs a
                // resolver; a resolver that is already installed is left in place.
                if (GlobalFontSettings.FontResolver == null)
                    GlobalFontSettings.FontResolver = new ChineseFontResolver();
                using (var word = WordprocessingDocument.Open(docxPath, false))
                using (var pdf = new PdfDocument())
                {
                    var writer = new PageWriter(pdf);
                    // Only direct children of the body are read. A cell contributes its flattened
                    // InnerText, so a table nested in a cell becomes plain text in that cell.
                    foreach (var block in word.MainDocumentPart.Document.Body.ChildElements)
                    {
                        if (block is W.Paragraph)
                            writer.WriteText(block.InnerText);
                        else if (block is W.Table)
                            foreach (var row in block.Elements<W.TableRow>())
                                writer.WriteRow(row.Elements<W.TableCell>().Select(c => c.InnerText).ToList());
                    }
                    // Disposes the last page's graphics before the document is saved.
                    writer.Close();
                    pdf.Save(pdfPath);
                }
                return new ResultInfo();
            }
            catch (Exception ex)
            {
                return new ResultInfo(ex);
            }
        }

        private class PageWriter
        {
            private readonly PdfDocument pdf;
            private readonly XFont font = new XFont(ChineseFontResolver.FamilyName, FontSize, XFontStyleEx.Regular);
            private XGraphics gfx;
            private double y, width, height;

            public PageWriter(PdfDocument pdf)
            {
                this.pdf = pdf;
                NewPage();
            }

            /// <summary>
            /// Adds 30% leading to the font's height; the same value sets the line advance and the
            /// unit of row height.
            /// </summary>
            private double LineHeight { get { return font.GetHeight() * 1.3; } }

            private void NewPage()
            {
                // Each page needs its own XGraphics, so the previous one is disposed before its
                // page is left behind.
                if (gfx != null) gfx.Dispose();
                var page = pdf.AddPage();
                page.Size = PageSize.A4;
                // Usable width between the side margins: an A4 page is about 595 pt wide, which
                // leaves about 483 pt.
                width = page.Width.Point - 2 * Margin;
                height = page.Height.Point;
                gfx = XGraphics.FromPdfPage(page);
                y = Margin;
            }

            private void Need(double h)
            {
                // Moves to a new page when a block would reach past height - Margin, the bottom
                // limit.
                if (y + h > height - Margin) NewPage();
            }

            public void WriteText(string text)
            {
                foreach (var line in Wrap(text, width))
                {
                    Need(LineHeight);
                    gfx.DrawString(line, font, XBrushes.Black, new XRect(Margin, y, width, LineHeight), XStringFormats.TopLeft);
                    y += LineHeight;
                }
            }

            public void WriteRow(List<string> cells)
            {
                if (cells.Count == 0) return;
                // Columns share the width evenly within each row. A 3-cell row gets cells of about
                // 161 pt, with text wrapped to 4 pt less to leave 2 pt of padding on each side.
                double cw = width / cells.Count;
                var lines = cells.Select(c => Wrap(c, cw - 4)).ToList();
                // A row is as tall as its longest cell plus 4 pt of padding; a cell that wraps to
                // 3 lines gives 3 × LineHeight + 4.
                double h = lines.Max(l => l.Count) * LineHeight + 4;
                Need(h);
                for (int i = 0; i < cells.Count; i++)
                {
                    double x = Margin + i * cw;
                    gfx.DrawRectangle(XPens.Black, x, y, cw, h);
                    for (int j = 0; j < lines[i].Count; j++)
                        gfx.DrawString(lines[i][j], font, XBrushes.Black, new XRect(x + 2, y + 2 + j * LineHeight, cw - 4, LineHeight), XStringFormats.TopLeft);
                }
                y += h;
            }

            /// <summary>
            /// 按宽度逐字折行（中文没有空格可断）
            /// </summary>
            private List<string> Wrap(string text, double w)
            {
                var result = new List<string>();
                string line = "";
                foreach (char c in text ?? "")
                {
                    // The Length check keeps at least one character on each line, so a character
                    // wider than w sits alone on a line instead of being preceded by an empty
                    // line.
                    if (line.Length > 0 && gfx.MeasureString(line + c, font).Width > w)
                    {
                        result.Add(line);
                        line = "";
                    }
                    line += c;
                }
                // The last line is always added, so empty or null text yields one empty line and
                // an empty paragraph still takes a line of space.
                result.Add(line);
                return result;
            }

            public void Close()
            {
                gfx.Dispose();
            }
        }

        /// <summary>
        /// 所有文字用本机第一个可用的中文字体
        /// </summary>
        private class ChineseFontResolver : IFontResolver
        {
            public const string FamilyName = "WordHelperFont";

            /// <summary>
            /// Every family, bold or italic request resolves to the same face name, so all text is
            /// drawn with one font file.
            /// </summary>
            public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
            {
                return new FontResolverInfo(FamilyName, isBold, isItalic);
            }

            public byte[] GetFont(string faceName)
            {
                string fonts = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
                // The first of these file names found in the system fonts folder is used; the
                // order sets the preference.
                var file = new[] { "simhei.ttf", "simkai.ttf", "simfang.ttf", "simsun.ttc", "msyh.ttc", "arial.ttf" }
                    .Select(f => Path.Combine(fonts, f)).FirstOrDefault(File.Exists);
                // When raised during WordToPDF, this is caught there and returned as a failed
                // result.
                if (file == null) throw new FileNotFoundException("没有找到可用于生成 PDF 的字体。");
                return File.ReadAllBytes(file);
            }
        }
    }
}
