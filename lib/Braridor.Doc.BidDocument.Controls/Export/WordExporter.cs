/*
 * Builds a .docx from the exported blocks with the Open XML SDK. Each paragraph becomes a Word
 * paragraph whose runs keep their font, size, bold, italic and underline. Each table becomes a
 * bordered table whose cells hold their blocks in turn, so nested tables are kept. The body ends
 * with section properties for an A4 page.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using System;
using System.Collections.Generic;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Braridor.Doc.BidDocument.Controls.Export
{
    /// <summary>
    /// Writes the text and tables of a document as a Word (.docx) file.
    /// </summary>
    internal static class WordExporter
    {
        public static void Export(List<object> blocks, string target)
        {
            using (var word = WordprocessingDocument.Create(target, WordprocessingDocumentType.Document))
            {
                var part = word.AddMainDocumentPart();
                var body = new W.Body();
                foreach (var block in blocks)
                    AddBlock(body, block);
                // These sizes are in twentieths of a point: 11906 by 16838 is A4, 1440 gives
                // one-inch top and bottom margins, and 1800 gives an inch and a quarter at the
                // sides.
                body.Append(new W.SectionProperties(
                    new W.PageSize { Width = 11906U, Height = 16838U },
                    new W.PageMargin { Top = 1440, Bottom = 1440, Left = 1800U, Right = 1800U }));
                part.Document = new W.Document(body);
                part.Document.Save();
            }
        }

        private static void AddBlock(OpenXmlElement parent, object block)
        {
            if (block is ExportParagraph)
                parent.Append(ToParagraph((ExportParagraph)block));
            else if (block is ExportTable)
                parent.Append(ToTable((ExportTable)block));
        }

        private static W.Paragraph ToParagraph(ExportParagraph p)
        {
            var wp = new W.Paragraph();
            var props = new W.ParagraphProperties();
            // Left gets no justification element, which is Word's default; Justify maps to Both.
            if (p.Alignment == "Center")
                props.Justification = new W.Justification { Val = W.JustificationValues.Center };
            else if (p.Alignment == "Right")
                props.Justification = new W.Justification { Val = W.JustificationValues.Right };
            else if (p.Alignment == "Justify")
                props.Justification = new W.Justification { Val = W.JustificationValues.Both };
            wp.Append(props);
            // A line break becomes a run holding only a break, so it carries no formatting.
            foreach (var run in p.Runs)
                wp.Append(run.Break ? new W.Run(new W.Break()) : ToRun(run));
            return wp;
        }

        /// <summary>
        /// Every run names its font for Latin and East Asian text alike; a size of 14 gives 21 half
        /// points, which is 10.5 points.
        /// </summary>
        private static W.Run ToRun(ExportRun run)
        {
            var rp = new W.RunProperties();
            rp.Append(new W.RunFonts { Ascii = run.FontFamily, HighAnsi = run.FontFamily, EastAsia = run.FontFamily });
            if (run.Bold) rp.Append(new W.Bold());
            if (run.Italic) rp.Append(new W.Italic());
            if (run.Underline) rp.Append(new W.Underline { Val = W.UnderlineValues.Single });
            // FontSize is in 1/96 inch; Word counts half points.
            rp.Append(new W.FontSize { Val = ((int)Math.Round(run.FontSize * 1.5)).ToString() });
            // Preserve keeps leading and trailing spaces, which Word would otherwise drop.
            return new W.Run(rp, new W.Text(run.Text ?? string.Empty) { Space = SpaceProcessingModeValues.Preserve });
        }

        private static W.Table ToTable(ExportTable t)
        {
            // A width of 5000 in fiftieths of a percent is the full page width. Border size 4 is
            // in eighths of a point, so each line is half a point thick.
            var wt = new W.Table(new W.TableProperties(
                new W.TableWidth { Width = "5000", Type = W.TableWidthUnitValues.Pct },
                new W.TableBorders(
                    new W.TopBorder { Val = W.BorderValues.Single, Size = 4 },
                    new W.BottomBorder { Val = W.BorderValues.Single, Size = 4 },
                    new W.LeftBorder { Val = W.BorderValues.Single, Size = 4 },
                    new W.RightBorder { Val = W.BorderValues.Single, Size = 4 },
                    new W.InsideHorizontalBorder { Val = W.BorderValues.Single, Size = 4 },
                    new W.InsideVerticalBorder { Val = W.BorderValues.Single, Size = 4 })));
            foreach (var row in t.Rows)
            {
                var tr = new W.TableRow();
                foreach (var cell in row)
                {
                    var tc = new W.TableCell();
                    // GridSpan makes the cell cover that many grid columns.
                    if (cell.ColumnSpan > 1)
                        tc.Append(new W.TableCellProperties(new W.GridSpan { Val = cell.ColumnSpan }));
                    foreach (var b in cell.Blocks) AddBlock(tc, b);
                    // A cell must end with a paragraph.
                    if (!(tc.LastChild is W.Paragraph)) tc.Append(new W.Paragraph());
                    tr.Append(tc);
                }
                wt.Append(tr);
            }
            return wt;
        }
    }
}
