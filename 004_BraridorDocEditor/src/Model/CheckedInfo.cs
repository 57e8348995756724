/*
 * Holds one error found by a file check: its message text and the document element of the data
 * item at fault.
 */
using Braridor.Doc.BidDocument.Controls.LogicModel;

namespace Braridor.Doc.Editor.Model
{
    /// <summary>
    /// 文件检查发现的一条错误
    /// </summary>
    public class CheckedInfo
    {
        public string ErrorText { get; set; }

        /// <summary>
        /// 出错数据项在文档中的元素
        /// </summary>
        public ElementLogicText Element { get; set; }
    }
}
