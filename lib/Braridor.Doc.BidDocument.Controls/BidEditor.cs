using Braridor.Doc.BidDocument.Controls.Control;

namespace Braridor.Doc.BidDocument.Controls
{
    /// <summary>
    /// 投标文件文档编辑器
    /// </summary>
    public class BidEditor : PackageEditorBase
    {
    }
}
