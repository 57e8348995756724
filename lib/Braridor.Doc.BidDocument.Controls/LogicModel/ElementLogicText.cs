using Braridor.Doc.BidDocument.Controls.Commands;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Braridor.Doc.BidDocument.Controls.LogicModel
{
    /// <summary>
    /// The logic item behind one template field of the flow document: the element whose Tag is the
    /// field's data path ("/GROUP/FIELD"), and the parts of it the editor shows.
    /// </summary>
    public class ElementLogicText
    {
        public ElementLogicText(string xpath, object element)
        {
            XPath = xpath;
            Element = element;
            Image = element as Image;
            StartCanvas = element as Canvas;
            if (element is Run)
                DateTimeRun = (Run)element;
            else if (element is TextElement)
            {
                // A span or block field: a start mark (a Canvas in an InlineUIContainer) may open it,
                // and its value is carried by its runs.
                var container = LogicalTreeHelper.GetChildren((TextElement)element).OfType<InlineUIContainer>().FirstOrDefault();
                if (container != null && container.Child is Canvas)
                    StartCanvas = (Canvas)container.Child;
                DateTimeRun = FlowDocChecker.FindRun((TextElement)element);
            }
        }

        /// <summary>数据路径</summary>
        public string XPath { get; private set; }

        /// <summary>文档中带有该路径的元素</summary>
        public object Element { get; private set; }

        /// <summary>图片字段的图片</summary>
        public Image Image { get; private set; }

        /// <summary>承载字段值（日期或文字）的 Run</summary>
        public Run DateTimeRun { get; private set; }

        /// <summary>字段的起始标记</summary>
        public FrameworkElement StartCanvas { get; private set; }

        /// <summary>
        /// 字段文字。Setting it replaces the field's content with one run.
        /// </summary>
        public string Text
        {
            get
            {
                if (Element is TextElement)
                {
                    var te = (TextElement)Element;
                    return new TextRange(te.ContentStart, te.ContentEnd).Text.TrimEnd('\r', '\n');
                }
                return string.Empty;
            }
            set
            {
                value = value ?? string.Empty;
                if (Element is Run)
                    ((Run)Element).Text = value;
                else if (Element is Span)
                {
                    var span = (Span)Element;
                    var mark = StartCanvas != null ? StartCanvas.Parent as InlineUIContainer : null;
                    span.Inlines.Clear();
                    if (mark != null) span.Inlines.Add(mark);
                    DateTimeRun = new Run(value);
                    span.Inlines.Add(DateTimeRun);
                }
                else if (Element is Paragraph)
                {
                    var p = (Paragraph)Element;
                    p.Inlines.Clear();
                    DateTimeRun = new Run(value);
                    p.Inlines.Add(DateTimeRun);
                }
                else if (Element is Section)
                {
                    var s = (Section)Element;
                    s.Blocks.Clear();
                    DateTimeRun = new Run(value);
                    s.Blocks.Add(new Paragraph(DateTimeRun));
                }
            }
        }
    }
}
