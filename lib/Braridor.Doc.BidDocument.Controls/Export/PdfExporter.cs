/*
 * Draws the exported blocks from top to bottom onto A4 pages with PDFsharp. All drawing methods
 * share the current page's XGraphics and a y position. NewPage starts a page and resets y to the
 * top margin whenever the next line or table row would pass the bottom margin. Paragraphs are
 * wrapped and drawn line by line in one font, and tables become rows of bordered boxes on
 * equal-width columns. Every glyph comes from a single Chinese-capable font supplied through a
 * PDFsharp font resolver.
 */
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Braridor.Doc.BidDocument.Controls.Export
{
    /// <summary>
    /// Writes the text and tables of a document as a PDF file (A4, text wrapped to the page).
    /// </summary>
    internal class PdfExporter
    {
        /// <summary>
        /// This is the margin on every side, in points, about 2 cm. On A4, which is about 595 by
        /// 842 points, it leaves roughly 483 points of width.
        /// </summary>
        private const double Margin = 56;
        private readonly PdfDocument pdf = new PdfDocument();
        private XGraphics gfx;
        private double y;
        private double pageWidth, pageHeight;

        /// <summary>
        /// Returns the number of pages written.
        /// </summary>
        public static int Export(List<object> blocks, string target)
        {
            // The resolver has to be in place before the first XFont is made.
            CjkFontResolver.Register();
            var exporter = new PdfExporter();
            exporter.NewPage();
            foreach (var block in blocks)
                exporter.WriteBlock(block);
            // This disposes the last page's graphics; NewPage disposes the earlier ones.
            exporter.gfx.Dispose();
            int pages = exporter.pdf.PageCount;
            exporter.pdf.Save(target);
            return pages;
        }

        private double ContentWidth { get { return pageWidth - 2 * Margin; } }

        private void NewPage()
        {
            if (gfx != null) gfx.Dispose();
            var page = pdf.AddPage();
            page.Size = PageSize.A4;
            pageWidth = page.Width.Point;
            pageHeight = page.Height.Point;
            gfx = XGraphics.FromPdfPage(page);
            y = Margin;
        }

        private void WriteBlock(object block)
        {
            if (block is ExportParagraph)
                WriteParagraph((ExportParagraph)block);
            else if (block is ExportTable)
                WriteTable((ExportTable)block);
        }

        /// <summary>
        /// A paragraph is drawn in the size and weight of its first run.
        /// </summary>
        private static XFont FontOf(ExportParagraph p)
        {
            // The first run with text sets the font; if there is none, the first run of any kind
            // is used, even a line break.
            var run = p.Runs.FirstOrDefault(r => !r.Break && !string.IsNullOrEmpty(r.Text)) ?? p.Runs.FirstOrDefault();
            // Sizes are kept in 1/96 inch and PDF uses points, so 14 becomes 10.5 points. A
            // paragraph with no runs gets 14.
            double size = (run != null ? run.FontSize : 14) * 0.75;
            bool bold = run != null && run.Bold;
            return new XFont(CjkFontResolver.FamilyName, size, bold ? XFontStyleEx.Bold : XFontStyleEx.Regular);
        }

        private void WriteParagraph(ExportParagraph p)
        {
            var font = FontOf(p);
            double lineHeight = font.GetHeight() * 1.2;
            foreach (var line in Wrap(p.Text, font, ContentWidth))
            {
                // The check is made for each line, so a long paragraph runs over onto the
                // following pages.
                if (y + lineHeight > pageHeight - Margin) NewPage();
                double width = gfx.MeasureString(line, font).Width;
                double x = Margin;
                // Center and Right shift the line by the space left over; Justify and Left both
                // start at the margin.
                if (p.Alignment == "Center") x += (ContentWidth - width) / 2;
                else if (p.Alignment == "Right") x += ContentWidth - width;
                gfx.DrawString(line, font, XBrushes.Black, new XRect(x, y, width + 1, lineHeight), XStringFormats.TopLeft);
                y += lineHeight;
            }
            y += lineHeight * 0.3;
        }

        private void WriteTable(ExportTable t)
        {
            var rows = t.Rows;
            // The column count is the largest sum of spans over the rows. For example, rows with
            // spans 2+1 and 1+1+1 give 3 columns, each a third of the content width. A table with
            // no rows gives 1.
            int columns = Math.Max(1, rows.Select(r => r.Sum(c => c.ColumnSpan)).DefaultIfEmpty(1).Max());
            double columnWidth = ContentWidth / columns;
            foreach (var row in rows)
            {
                // Each cell is drawn as plain text in the font of its first paragraph; TextOf
                // flattens nested tables to text.
                var cells = row.Select(c => new
                {
                    Width = columnWidth * c.ColumnSpan,
                    Font = FontOf(c.Blocks.OfType<ExportParagraph>().FirstOrDefault() ?? new ExportParagraph()),
                    Text = string.Join("\n", c.Blocks.Select(TextOf))
                }).ToList();
                var lines = cells.Select(c => Wrap(c.Text, c.Font, c.Width - 6)).ToList();
                // The row is as tall as its longest cell: its line count times 1.2 font heights,
                // plus 6 points of padding. A row with no cells uses 12. A row that would pass the
                // bottom margin moves whole to a new page.
                double rowHeight = cells.Select((c, i) => Math.Max(1, lines[i].Count) * c.Font.GetHeight() * 1.2).DefaultIfEmpty(12).Max() + 6;
                if (y + rowHeight > pageHeight - Margin) NewPage();
                double x = Margin;
                for (int i = 0; i < cells.Count; i++)
                {
                    // Each box spans the full row height even when its own text is shorter, so the
                    // borders line up.
                    gfx.DrawRectangle(XPens.Black, x, y, cells[i].Width, rowHeight);
                    double ly = y + 3;
                    double lh = cells[i].Font.GetHeight() * 1.2;
                    foreach (var line in lines[i])
                    {
                        gfx.DrawString(line, cells[i].Font, XBrushes.Black, new XRect(x + 3, ly, cells[i].Width - 6, lh), XStringFormats.TopLeft);
                        ly += lh;
                    }
                    x += cells[i].Width;
                }
                y += rowHeight;
            }
            y += 6;
        }

        private static string TextOf(object block)
        {
            if (block is ExportParagraph) return ((ExportParagraph)block).Text;
            var table = block as ExportTable;
            // The rows of a nested table become lines, with their cells' text joined by spaces.
            return table == null ? string.Empty : string.Join("\n", table.Rows.Select(r => string.Join(" ", r.SelectMany(c => c.Blocks).Select(TextOf))));
        }

        /// <summary>
        /// Splits the text at its newlines, then fills each line character by character until the
        /// next character would make it wider than width. Each line gets at least one character, so
        /// a glyph wider than the cell still goes out. An empty text or an empty hard line gives
        /// one empty line, which still takes a line height. Measuring needs gfx, so a page must
        /// exist first.
        /// </summary>
        private List<string> Wrap(string text, XFont font, double width)
        {
            var result = new List<string>();
            foreach (var hard in (text ?? string.Empty).Replace("\r\n", "\n").Split('\n'))
            {
                string line = string.Empty;
                foreach (char c in hard)
                {
                    if (line.Length > 0 && gfx.MeasureString(line + c, font).Width > width)
                    {
                        result.Add(line);
                        line = string.Empty;
                    }
                    line += c;
                }
                result.Add(line);
            }
            return result;
        }

        /// <summary>
        /// One font with Chinese glyphs for all text: the first of the usual Chinese system fonts
        /// found on this machine.
        /// </summary>
        private class CjkFontResolver : IFontResolver
        {
            public const string FamilyName = "SimSun";
            private static readonly object Sync = new object();

            /// <summary>
            /// The lock makes concurrent exports set the resolver only once.
            /// </summary>
            public static void Register()
            {
                lock (Sync)
                {
                    // PDFsharp takes one resolver per process: one set elsewhere serves this too.
                    if (GlobalFontSettings.FontResolver != null) return;
                    GlobalFontSettings.FontResolver = new CjkFontResolver();
                }
            }

            /// <summary>
            /// Every family maps to the one face name, with bold and italic passed on for PDFsharp
            /// to simulate.
            /// </summary>
            public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
            {
                return new FontResolverInfo(FamilyName, isBold, isItalic);
            }

            /// <summary>
            /// Ignores faceName and returns the bytes of the first listed file present in the
            /// system font folder; it throws FileNotFoundException when none is there.
            /// </summary>
            public byte[] GetFont(string faceName)
            {
                string fonts = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
                var candidates = new[]
                {
                    Path.Combine(fonts, "simhei.ttf"), Path.Combine(fonts, "simkai.ttf"), Path.Combine(fonts, "simfang.ttf"),
                    Path.Combine(fonts, "simsun.ttc"), Path.Combine(fonts, "msyh.ttc"), Path.Combine(fonts, "arial.ttf")
                };
                string file = candidates.FirstOrDefault(File.Exists);
                if (file == null) throw new FileNotFoundException("没有找到可用于导出 PDF 的字体。");
                return File.ReadAllBytes(file);
            }
        }
    }
}
