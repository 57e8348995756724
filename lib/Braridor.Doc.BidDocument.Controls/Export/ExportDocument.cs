/*
 * Turns a bid package's chapters into a simple block model for exporting: paragraphs and tables,
 * each paragraph a list of runs with their resolved formatting. Load parses each chapter entry as
 * XML and walks it with ReadBlocks. ReadBlocks passes a Format down the tree and applies each
 * element's attributes on the way, so every run gets the values it inherits. ReadInlines does the
 * same inside a paragraph. The PDF and Word exporters read the result.
 */
using Braridor.Doc.FileOperate;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Braridor.Doc.BidDocument.Controls.Export
{
    internal class ExportRun
    {
        public string Text;
        public bool Break, Bold, Italic, Underline;
        public double FontSize;
        public string FontFamily;
    }

    internal class ExportParagraph
    {
        /// <summary>Left, Center, Right or Justify</summary>
        public string Alignment = "Left";
        public List<ExportRun> Runs = new List<ExportRun>();
        /// <summary>
        /// Line breaks become "\n" so the text can be split back into lines when it is wrapped.
        /// </summary>
        public string Text { get { return string.Concat(Runs.Select(r => r.Break ? "\n" : r.Text)); } }
    }

    internal class ExportCell
    {
        public int ColumnSpan = 1;
        public List<object> Blocks = new List<object>();
    }

    internal class ExportTable
    {
        public List<List<ExportCell>> Rows = new List<List<ExportCell>>();
    }

    /// <summary>
    /// The text and tables of a package's document, read from the chapters' XAML as plain XML:
    /// paragraphs (with their runs' bold, italic, underline, size and font, inherited as in flow
    /// content) and tables. Pictures and embedded controls are left out.
    /// </summary>
    internal static class ExportDocument
    {
        private const double DefaultFontSize = 14;

        private class Format
        {
            public bool Bold, Italic, Underline;
            public double FontSize = DefaultFontSize;
            public string FontFamily = "宋体";
            public string Alignment = "Left";

            /// <summary>
            /// Returns a copy with the element's own attributes laid over the inherited values and
            /// leaves this instance unchanged, so siblings still see the parent's format. An
            /// element named Bold, Italic or Underline also switches that style on.
            /// </summary>
            public Format Apply(XElement e)
            {
                var f = (Format)MemberwiseClone();
                string v;
                // Only the heavier weights listed count as bold; Normal, Medium and any other
                // value turn bold off.
                if ((v = Attr(e, "FontWeight")) != null)
                    f.Bold = new[] { "Bold", "SemiBold", "DemiBold", "ExtraBold", "UltraBold", "Black", "Heavy", "ExtraBlack", "UltraBlack" }.Contains(v);
                if ((v = Attr(e, "FontStyle")) != null) f.Italic = v == "Italic" || v == "Oblique";
                if ((v = Attr(e, "TextDecorations")) != null) f.Underline = v.Contains("Underline");
                double size;
                // The size is read with the invariant culture; a value that is not a plain number,
                // such as one with a unit, keeps the inherited size.
                if ((v = Attr(e, "FontSize")) != null && double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out size)) f.FontSize = size;
                // Only the first family of a list is kept, so "A, B" gives A.
                if ((v = Attr(e, "FontFamily")) != null) f.FontFamily = v.Split(',')[0].Trim();
                if ((v = Attr(e, "TextAlignment")) != null) f.Alignment = v;
                string name = e.Name.LocalName;
                if (name == "Bold") f.Bold = true;
                if (name == "Italic") f.Italic = true;
                if (name == "Underline") f.Underline = true;
                return f;
            }
        }

        private static string Attr(XElement e, string name)
        {
            var a = e.Attribute(name);
            return a == null ? null : a.Value;
        }

        /// <summary>
        /// Throws FileNotFoundException when the package is missing. Otherwise it returns the
        /// blocks of all chapters in entry order, and each chapter starts from a fresh default
        /// Format.
        /// </summary>
        public static List<object> Load(string packagePath)
        {
            if (!File.Exists(packagePath))
                throw new FileNotFoundException("文件不存在。", packagePath);
            var blocks = new List<object>();
            using (ZipFileHelper zip = new ZipFileHelper(packagePath))
            {
                foreach (var entry in PackageLayout.GetChapterEntries(zip))
                {
                    var root = XDocument.Parse(zip.ExtractTxtFileToString(entry)).Root;
                    ReadBlocks(root, new Format(), blocks);
                }
            }
            return blocks;
        }

        private static void ReadBlocks(XElement e, Format format, List<object> blocks)
        {
            // The element's own attributes apply before its kind is checked, so a Section's font
            // reaches the paragraphs inside it.
            format = format.Apply(e);
            string name = e.Name.LocalName;
            if (name == "Paragraph")
            {
                var p = new ExportParagraph { Alignment = format.Alignment };
                ReadInlines(e, format, p.Runs);
                blocks.Add(p);
            }
            else if (name == "Table")
            {
                var table = new ExportTable();
                // Only rows inside TableRowGroup children are read; other children of the table,
                // such as column definitions, are passed over.
                foreach (var row in e.Elements().Where(g => g.Name.LocalName == "TableRowGroup").SelectMany(g => g.Elements()).Where(r => r.Name.LocalName == "TableRow"))
                {
                    // Formatting set on the row group and then on the row reaches every cell in
                    // that row.
                    var rowFormat = format.Apply(row.Parent).Apply(row);
                    var cells = new List<ExportCell>();
                    foreach (var c in row.Elements().Where(c => c.Name.LocalName == "TableCell"))
                    {
                        int span;
                        // A missing or unreadable span, or one of 1 or less, gives 1.
                        var cell = new ExportCell { ColumnSpan = int.TryParse(Attr(c, "ColumnSpan"), out span) && span > 1 ? span : 1 };
                        foreach (var child in c.Elements()) ReadBlocks(child, rowFormat.Apply(c), cell.Blocks);
                        cells.Add(cell);
                    }
                    table.Rows.Add(cells);
                }
                blocks.Add(table);
            }
            else if (name == "FlowDocument" || name == "Section" || name == "List" || name == "ListItem")
            {
                // Containers add nothing themselves; their children are read into the same list.
                // Any other block kind is dropped together with its content.
                foreach (var child in e.Elements()) ReadBlocks(child, format, blocks);
            }
        }

        private static void ReadInlines(XElement e, Format format, List<ExportRun> runs)
        {
            foreach (var node in e.Nodes())
            {
                if (node is XText)
                    runs.Add(NewRun(((XText)node).Value, format));
                else if (node is XElement)
                {
                    var child = (XElement)node;
                    string name = child.Name.LocalName;
                    // Property elements such as <Run.Text> have a dot in their name and are not
                    // content, so they are skipped.
                    if (name.Contains(".")) continue;
                    var f = format.Apply(child);
                    // Text given as an attribute wins over text written as the element's content.
                    if (name == "Run")
                        runs.Add(NewRun(Attr(child, "Text") ?? child.Value, f));
                    else if (name == "LineBreak")
                        runs.Add(new ExportRun { Break = true, Text = string.Empty });
                    else if (name != "InlineUIContainer")
                        ReadInlines(child, f, runs);
                }
            }
        }

        private static ExportRun NewRun(string text, Format f)
        {
            return new ExportRun { Text = text, Bold = f.Bold, Italic = f.Italic, Underline = f.Underline, FontSize = f.FontSize, FontFamily = f.FontFamily };
        }
    }
}
