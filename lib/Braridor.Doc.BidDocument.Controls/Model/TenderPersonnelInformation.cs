namespace Braridor.Doc.BidDocument.Controls.Model
{
    /// <summary>
    /// 投标人员信息（文件包中的 tenderpersonnel）
    /// </summary>
    public class TenderPersonnelInformation
    {
    }
}
