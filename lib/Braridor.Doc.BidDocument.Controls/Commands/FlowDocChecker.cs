using Braridor.Doc.BidDocument.Controls.LogicModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;

namespace Braridor.Doc.BidDocument.Controls.Commands
{
    /// <summary>
    /// Finds the template fields of a flow document. A field is an element whose Tag is a string
    /// path starting with "/" (the dbidentify values of its groups and of the field itself).
    /// </summary>
    public static class FlowDocChecker
    {
        /// <summary>
        /// 按路径取字段；没有时返回 null
        /// </summary>
        public static ElementLogicText GetItemByXPath(FlowDocument doc, string xpath)
        {
            if (doc == null) return null;
            return GetItems(doc).FirstOrDefault(i => i.XPath == xpath);
        }

        /// <summary>
        /// 文档中的全部字段（按文档顺序）
        /// </summary>
        public static List<ElementLogicText> GetItems(DependencyObject root)
        {
            var list = new List<ElementLogicText>();
            Collect(root, list);
            return list;
        }

        private static void Collect(DependencyObject node, List<ElementLogicText> list)
        {
            string tag = GetTag(node);
            if (tag != null && tag.StartsWith("/") && IsField(node))
            {
                list.Add(new ElementLogicText(tag, node));
                // A field's own content is its value, not more fields.
                if (node is TextElement) return;
            }
            foreach (object child in LogicalTreeHelper.GetChildren(node))
            {
                if (child is DependencyObject)
                    Collect((DependencyObject)child, list);
            }
        }

        /// <summary>
        /// Runs, spans, paragraphs, sections, images and canvases are fields. A Table or
        /// TableRowGroup tagged with a group path marks a repeated group: each row is one record.
        /// </summary>
        private static bool IsField(DependencyObject node)
        {
            return node is Inline || node is Paragraph || node is Section
                || node is System.Windows.Controls.Image || node is System.Windows.Controls.Canvas;
        }

        internal static string GetTag(DependencyObject node)
        {
            if (node is FrameworkElement) return ((FrameworkElement)node).Tag as string;
            if (node is FrameworkContentElement) return ((FrameworkContentElement)node).Tag as string;
            return null;
        }

        internal static Run FindRun(DependencyObject node)
        {
            foreach (object child in LogicalTreeHelper.GetChildren(node))
            {
                if (child is Run) return (Run)child;
                if (child is TextElement)
                {
                    var run = FindRun((DependencyObject)child);
                    if (run != null) return run;
                }
            }
            return null;
        }
    }
}
