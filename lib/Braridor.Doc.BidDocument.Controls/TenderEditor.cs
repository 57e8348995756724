using Braridor.Doc.BidDocument.Controls.Control;

namespace Braridor.Doc.BidDocument.Controls
{
    /// <summary>
    /// 标书文档编辑器（编辑与查看页）
    /// </summary>
    public class TenderEditor : PackageEditorBase
    {
    }
}
