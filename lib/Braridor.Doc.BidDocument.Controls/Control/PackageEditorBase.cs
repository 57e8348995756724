/*
 * A WPF control that opens a bid package as a PackageDocument, shows its flow document in a
 * RichTextBox and saves edits back to the package. Template fields are found by their tag paths
 * through FlowDocChecker. The SetUi methods fill those fields with plain text, with dates written
 * in Chinese form, or with rich text loaded through DataAccess. OpenPackage must come first; until
 * then, and after CloseFile, the field setters change nothing because no document is open.
 */
using Braridor.Doc.BidDocument.Controls.Commands;
using Braridor.Doc.BidDocument.Controls.LogicModel;
using Braridor.Doc.BidDocument.Controls.PackageSaver;
using Braridor.Doc.DataImport;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;

namespace Braridor.Doc.BidDocument.Controls.Control
{
    /// <summary>
    /// Shows the document of a bid package in a RichTextBox for editing, and writes it back.
    /// A signed or sealed package opens read-only.
    /// </summary>
    public class PackageEditorBase : UserControl
    {
        private readonly RichTextBox editor;
        /// <summary>
        /// OpenPackage sets package and PackagePath together, and CloseFile clears them together.
        /// </summary>
        private PackageDocument package;

        public PackageEditorBase()
        {
            editor = new RichTextBox
            {
                IsDocumentEnabled = true,
                AcceptsTab = true,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Auto
            };
            editor.Document = new FlowDocument();
            Content = editor;
        }

        /// <summary>当前打开的文件包路径</summary>
        public string PackagePath { get; private set; }

        /// <summary>当前文档；未打开文件时为 null</summary>
        public FlowDocument CurFlowDocument
        {
            get { return package == null ? null : package.Document; }
        }

        public void OpenPackage(string packagePath)
        {
            // Loading happens before any state changes, so a failed load leaves the previous
            // package open.
            var loaded = PackageDocument.Load(packagePath);
            package = loaded;
            PackagePath = packagePath;
            editor.Document = loaded.Document;
            // The editor becomes read-only when PackageUtil.CheckSignSeal returns true for the
            // file.
            editor.IsReadOnly = PackageUtil.CheckSignSeal(packagePath);
        }

        /// <summary>将编辑后的文档写回文件包</summary>
        public void SavePackage()
        {
            // Does nothing, rather than failing, when no package is open.
            if (package == null || string.IsNullOrEmpty(PackagePath)) return;
            package.Save(PackagePath);
        }

        /// <summary>将编辑后的文档另存为新文件包；当前文件包不变</summary>
        public void SavePackageAs(string newPath)
        {
            if (package == null) throw new InvalidOperationException("没有打开的文件。");
            // The new file starts as a full copy of the package before the document is saved into
            // it. The copy is skipped when both paths are equal ignoring case. PackagePath keeps
            // the old path, so later SavePackage calls write to the old file.
            if (!string.Equals(Path.GetFullPath(newPath), Path.GetFullPath(PackagePath), StringComparison.OrdinalIgnoreCase))
                File.Copy(PackagePath, newPath, true);
            package.Save(newPath);
        }

        public void CloseFile()
        {
            package = null;
            PackagePath = null;
            editor.Document = new FlowDocument();
            editor.IsReadOnly = false;
        }

        public void SetUiXPathValue(string xpath, string value)
        {
            // Every field with exactly this path is set, so a value repeated in several places
            // updates all of them; no match changes nothing.
            foreach (var item in GetFields(xpath))
                item.Text = value;
        }

        public void SetUiXPathValue(string xpath, DateTime value)
        {
            SetUiXPathValue(xpath, FormatDate(value));
        }

        /// <summary>
        /// 将资信库中名为 key 的富文本（XamlPackage）载入该组的富文本字段
        /// </summary>
        public void SetUiRichTextBoxPathValue(string groupXPath, string key, DataAccess da)
        {
            // Only block fields (paragraphs and sections) at the group path or below it can take
            // rich text.
            var targets = GetFieldsUnder(groupXPath).Where(i => i.Element is Block).ToList();
            SetRichText(targets, key, da);
        }

        /// <summary>
        /// 写入一组字段。该组为表格（表格或行组的 Tag 为组路径）时写入一行：模板行为空则填它，否则复制一行追加。
        /// </summary>
        public void SetUiGroupXPathValue(string groupXPath, List<XPathValue> values, DataAccess da)
        {
            var doc = CurFlowDocument;
            if (doc == null) return;
            // PackageDocument.FindRepeatRow gives the row for each text field under the group, and
            // the last non-null row is taken. After rows have been appended, the newest row is
            // therefore the one checked and copied.
            var templateRow = FlowDocChecker.GetItems(doc)
                .Where(i => i.Element is TextElement && i.XPath.StartsWith(groupXPath + "/"))
                .Select(i => PackageDocument.FindRepeatRow((TextElement)i.Element, groupXPath))
                .LastOrDefault(r => r != null);
            if (templateRow == null)
            {
                // When the group is not a table, each value goes to every field with its path
                // anywhere in the document.
                foreach (var v in values)
                    SetValue(GetFields(v.XPath), v, da);
                return;
            }
            TableRow row = templateRow;
            // A row with no text yet is filled in place. Once any of its fields has text, a copy
            // is appended, so each call adds one record: the first call fills the empty row, the
            // second appends row two.
            if (FlowDocChecker.GetItems(templateRow).Any(i => !string.IsNullOrWhiteSpace(i.Text)))
            {
                // The XamlWriter and XamlReader round trip makes a deep copy of the row with the
                // same tags, so the new row's fields carry the same paths.
                row = (TableRow)XamlReader.Parse(XamlWriter.Save(templateRow));
                ((TableRowGroup)templateRow.Parent).Rows.Add(row);
            }
            var fields = FlowDocChecker.GetItems(row);
            // Values are matched only inside the chosen row, so other records are untouched.
            foreach (var v in values)
                SetValue(fields.Where(i => i.XPath == v.XPath).ToList(), v, da);
        }

        private void SetValue(List<ElementLogicText> fields, XPathValue v, DataAccess da)
        {
            // For richtextbox, Value is a key into the TxtFiles store, not the text itself.
            if (v.Explain == "richtextbox")
            {
                SetRichText(fields.Where(i => i.Element is Block).ToList(), v.Value, da);
                return;
            }
            string text = v.Value;
            DateTime time;
            // A datetime value that does not parse is written as given.
            if (v.Explain == "datetime" && DateTime.TryParse(v.Value, out time))
                text = FormatDate(time);
            foreach (var item in fields)
                item.Text = text;
        }

        private static void SetRichText(List<ElementLogicText> targets, string key, DataAccess da)
        {
            if (targets.Count == 0 || string.IsNullOrEmpty(key)) return;
            using (var ms = new MemoryStream())
            {
                // When LoadSteam reports false, no target is changed.
                if (!da.LoadSteam("TxtFiles", key, ms)) return;
                foreach (var item in targets)
                {
                    // The stream is rewound for each target because the previous Load has moved
                    // its position.
                    ms.Position = 0;
                    var block = (Block)item.Element;
                    // Load replaces the block's whole content with the stored XamlPackage.
                    new TextRange(block.ContentStart, block.ContentEnd).Load(ms, DataFormats.XamlPackage);
                }
            }
        }

        private List<ElementLogicText> GetFields(string xpath)
        {
            if (CurFlowDocument == null) return new List<ElementLogicText>();
            // The document is scanned again on every call, so fields in newly appended rows are
            // found.
            return FlowDocChecker.GetItems(CurFlowDocument).Where(i => i.XPath == xpath).ToList();
        }

        private List<ElementLogicText> GetFieldsUnder(string groupXPath)
        {
            if (CurFlowDocument == null) return new List<ElementLogicText>();
            // Matches the group itself and every path below it; the added slash keeps /a from
            // matching /ab.
            return FlowDocChecker.GetItems(CurFlowDocument)
                .Where(i => i.XPath == groupXPath || i.XPath.StartsWith(groupXPath + "/")).ToList();
        }

        private static string FormatDate(DateTime value)
        {
            // Month and day are zero-padded to two digits, so month 3 is written 03.
            return value.ToString("yyyy年MM月dd日");
        }
    }
}
