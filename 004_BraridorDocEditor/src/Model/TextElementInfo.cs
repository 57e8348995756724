/*
 * Records a document text element with the background it had before it was highlighted;
 * SetLastColor writes that saved brush back, undoing the highlight.
 */
using System.Windows.Documents;
using System.Windows.Media;

namespace Braridor.Doc.Editor.Model
{
    /// <summary>
    /// 被高亮的文档元素及其原背景，用于还原
    /// </summary>
    public class TextElementInfo
    {
        private TextElement element;
        private Brush oldBackground;

        public TextElementInfo(TextElement element, Brush oldBackground)
        {
            this.element = element;
            this.oldBackground = oldBackground;
        }

        /// <summary>
        /// 还原元素原来的背景
        /// </summary>
        public void SetLastColor()
        {
            element.Background = oldBackground;
        }
    }
}
