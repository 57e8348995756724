using System.Windows;
using System.Windows.Documents;

namespace Bid.Framework.Xpf.Core
{
    /// <summary>Builds the paragraphs that fill the cells of FlowDocument tables.</summary>
    public static class ParagraphFactory
    {
        public static Paragraph GetTableCellParagraph(string text, TextAlignment alignment = TextAlignment.Center)
        {
            return new Paragraph(new Run(text ?? string.Empty))
            {
                TextAlignment = alignment,
                Margin = new Thickness(2)
            };
        }
    }
}
