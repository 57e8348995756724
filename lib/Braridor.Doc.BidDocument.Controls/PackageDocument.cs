/*
 * Loads a bid package's chapters into one editable FlowDocument and writes them back. Load moves
 * each chapter's blocks into a Section of the shared document and keeps the emptied chapter
 * document, with its own page settings, next to the entry name. Save serializes each Section and
 * pours a parsed copy of its blocks into that kept document to write the chapter entry. It then
 * empties the kept document again. Pictures travel as zip entries named through FlowDocumentXaml,
 * and WriteData writes the field values to the data entry.
 */
using Braridor.Doc.BidDocument.Controls.Commands;
using Braridor.Doc.BidDocument.Controls.LogicModel;
using Braridor.Doc.FileOperate;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Xml.Linq;

namespace Braridor.Doc.BidDocument.Controls
{
    /// <summary>
    /// The document of a bid package (layout: PackageLayout), the chapters shown one after another,
    /// each in a Section of one FlowDocument.
    /// </summary>
    internal class PackageDocument
    {
        private class Chapter
        {
            public string Entry;
            /// <summary>
            /// This is the chapter's own document, emptied after load; it keeps that chapter's
            /// document-level settings for saving.
            /// </summary>
            public FlowDocument Original;
            public Section Section;
        }

        private readonly List<Chapter> chapters = new List<Chapter>();

        public FlowDocument Document { get; private set; }

        public static PackageDocument Load(string packagePath)
        {
            if (!File.Exists(packagePath))
                throw new FileNotFoundException("文件不存在。", packagePath);
            var result = new PackageDocument();
            var doc = new FlowDocument();
            using (ZipFileHelper zip = new ZipFileHelper(packagePath))
            {
                foreach (string entry in PackageLayout.GetChapterEntries(zip))
                {
                    // A chapter may hold a FlowDocument or a single block; each picture is opened
                    // from the zip entry named by its Uid.
                    var fd = ToFlowDocument(XamlReader.Parse(zip.ExtractTxtFileToString(entry)));
                    FlowDocumentXaml.LoadImages(fd, name => OpenEntry(zip, name));
                    // The first chapter sets the page padding and font of the combined document.
                    if (result.chapters.Count == 0)
                    {
                        doc.PagePadding = fd.PagePadding;
                        doc.FontFamily = fd.FontFamily;
                        doc.FontSize = fd.FontSize;
                    }
                    var blocks = fd.Blocks.ToList();
                    fd.Blocks.Clear();
                    var section = new Section();
                    // The chapter's own document-wide font stays with its blocks.
                    foreach (var dp in new[] { TextElement.FontFamilyProperty, TextElement.FontSizeProperty, Block.TextAlignmentProperty })
                    {
                        // Only values set on the chapter itself are copied, so an unset one keeps
                        // inheriting from the combined document.
                        if (fd.ReadLocalValue(dp) != DependencyProperty.UnsetValue)
                            section.SetValue(dp, fd.GetValue(dp));
                    }
                    section.Blocks.AddRange(blocks);
                    doc.Blocks.Add(section);
                    result.chapters.Add(new Chapter { Entry = entry, Original = fd, Section = section });
                }
            }
            result.Document = doc;
            return result;
        }

        /// <summary>
        /// Writes every chapter and the field values into the package.
        /// </summary>
        public void Save(string packagePath)
        {
            using (ZipFileHelper zip = new ZipFileHelper(packagePath))
            {
                var names = zip.GetAllFileName().ToList();
                foreach (var chapter in chapters)
                {
                    // Pictures go under the entry's name minus ChapterSuffix plus ".files/", as
                    // img0.png, img1.png and so on.
                    string prefix = chapter.Entry.Substring(0, chapter.Entry.Length - PackageLayout.ChapterSuffix.Length) + ".files/";
                    var written = new HashSet<string>();
                    string sectionXaml = FlowDocumentXaml.Save(chapter.Section, i => prefix + "img" + i + ".png", (name, bytes) =>
                    {
                        using (var ms = new MemoryStream(bytes))
                            zip.SaveStreamtoZipFile(name, ms);
                        written.Add(name);
                    });
                    // A parsed copy is used so the live section's blocks stay in the displayed
                    // document.
                    var copy = (Section)XamlReader.Parse(sectionXaml);
                    var blocks = copy.Blocks.ToList();
                    copy.Blocks.Clear();
                    chapter.Original.Blocks.AddRange(blocks);
                    // Serializing the kept document writes the chapter with its own page settings
                    // around the new blocks; it is then emptied so the next save can refill it.
                    string xaml = XamlWriter.Save(chapter.Original);
                    chapter.Original.Blocks.Clear();
                    zip.SaveStringToFile(chapter.Entry, xaml);
                    // names was read before any writes, so this removes only pictures from earlier
                    // saves that this save did not write again.
                    foreach (var old in names.Where(n => n.StartsWith(prefix) && !written.Contains(n)))
                        zip.RemoveFile(old);
                }

                string dataXml = zip.ExtractTxtFileToString(PackageLayout.DataEntry);
                // An empty data text starts from a bare body element.
                XDocument data = string.IsNullOrWhiteSpace(dataXml) ? new XDocument(new XElement("body")) : XDocument.Parse(dataXml);
                WriteData(data, FlowDocChecker.GetItems(Document));
                zip.SaveStringToFile(PackageLayout.DataEntry, data.ToString());
                zip.Save();
            }
        }

        private static Stream OpenEntry(ZipFileHelper zip, string name)
        {
            // A missing entry gives null, which LoadImages treats as no picture; the stream is
            // rewound so the bitmap reads from the start.
            if (!zip.IsExistsFile(name)) return null;
            var ms = new MemoryStream();
            zip.ExtractFileToStream(name, ms);
            ms.Position = 0;
            return ms;
        }

        private static FlowDocument ToFlowDocument(object content)
        {
            // Any root that is neither a FlowDocument nor a Block gives an empty chapter.
            if (content is FlowDocument) return (FlowDocument)content;
            var fd = new FlowDocument();
            if (content is Block) fd.Blocks.Add((Block)content);
            return fd;
        }

        /// <summary>
        /// Sets each text field's value in data.xml. Fields in a row of a table tagged with their
        /// group's path are written as one group element per row, in place of the old ones.
        /// </summary>
        internal static void WriteData(XDocument data, List<ElementLogicText> fields)
        {
            var rowGroups = new Dictionary<string, Tuple<TableRow, XElement>>();
            foreach (var field in fields)
            {
                // Pictures, and fields whose element is not a TextElement, have no text to store.
                if (field.Image != null || !(field.Element is TextElement)) continue;
                string[] parts = field.XPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0) continue;
                // For "/A/B/C" the parts are A, B and C: field C is stored in group B inside group
                // A, and groupPath is "/A/B". A one-part path puts the field straight under the
                // root.
                string groupPath = "/" + string.Join("/", parts.Take(parts.Length - 1));
                TableRow row = FindRepeatRow((TextElement)field.Element, groupPath);
                XElement parent = data.Root;
                for (int i = 0; i < parts.Length - 1; i++)
                {
                    if (row != null && i == parts.Length - 2)
                    {
                        Tuple<TableRow, XElement> current;
                        // The first time a repeated group is met in this call, its old elements
                        // under the parent are removed, so rows deleted in the document also
                        // vanish from the data.
                        if (!rowGroups.TryGetValue(groupPath, out current))
                        {
                            foreach (var old in Children(parent, "group", parts[i]).ToList())
                                old.Remove();
                        }
                        // A new group element starts whenever the row differs from the one last
                        // seen for this path; fields of the same row share it.
                        if (current == null || current.Item1 != row)
                        {
                            current = Tuple.Create(row, new XElement("group", new XAttribute("dbidentify", parts[i])));
                            parent.Add(current.Item2);
                            rowGroups[groupPath] = current;
                        }
                        parent = current.Item2;
                    }
                    else
                        parent = GetOrAdd(parent, "group", parts[i]);
                }
                // GetOrAdd reuses an existing field with that dbidentify in the group and
                // overwrites its value.
                GetOrAdd(parent, "field", parts[parts.Length - 1]).Value = field.Text;
            }
        }

        private static IEnumerable<XElement> Children(XElement parent, string kind, string id)
        {
            // Matching is by the dbidentify attribute; elements without it never match.
            return parent.Elements(kind).Where(e => (string)e.Attribute("dbidentify") == id);
        }

        private static XElement GetOrAdd(XElement parent, string kind, string id)
        {
            var e = Children(parent, kind, id).FirstOrDefault();
            if (e == null)
            {
                e = new XElement(kind, new XAttribute("dbidentify", id));
                parent.Add(e);
            }
            return e;
        }

        /// <summary>
        /// The table row holding the element, when the row's table or row group is tagged with the
        /// group path; otherwise null.
        /// </summary>
        internal static TableRow FindRepeatRow(DependencyObject element, string groupPath)
        {
            TableRow row = null;
            // Walks logical parents upward and remembers the nearest row. The search ends at the
            // first Table, so only the innermost table's row and tags count.
            for (DependencyObject p = element; p != null; p = LogicalTreeHelper.GetParent(p))
            {
                if (p is TableRow && row == null) row = (TableRow)p;
                if ((p is Table || p is TableRowGroup) && row != null && FlowDocChecker.GetTag(p) == groupPath)
                    return row;
                if (p is Table) return null;
            }
            return null;
        }
    }
}
