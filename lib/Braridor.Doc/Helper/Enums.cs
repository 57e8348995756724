namespace Braridor.Doc.Helper
{
    /// <summary>
    /// 文件包类型
    /// </summary>
    public enum EnumFileType
    {
        /// <summary>
        /// 投标文件（.bid）
        /// </summary>
        TendererFile,
        /// <summary>
        /// 招标文件（.bid/.zbid 的可编辑包）
        /// </summary>
        TeddererFile,
        /// <summary>
        /// 已生成 PDF 的招标文件（.zbid）
        /// </summary>
        SealTeddererFile,
        /// <summary>
        /// 已生成 PDF 的投标文件（.tbid）
        /// </summary>
        SealedBidFile,
        /// <summary>
        /// 投标书（.tbid），同 SealedBidFile
        /// </summary>
        BiaoSheng = SealedBidFile
    }

    /// <summary>
    /// 信封
    /// </summary>
    public enum EnvelopeType
    {
        None,
        /// <summary>
        /// 单信封（整个投标文件）
        /// </summary>
        Default,
        /// <summary>
        /// 第一信封（技术文件，不含报价）
        /// </summary>
        FirstEnvelope,
        /// <summary>
        /// 第二信封（报价文件）
        /// </summary>
        SecondEnvelope,
        商务文件
    }

    /// <summary>
    /// 清单格式：1 通用格式，2 四川格式 CJZ，3 宜宾格式 PDF
    /// </summary>
    public enum BqType
    {
        None = 0,
        Tbf = 1,
        Cjz = 2,
        Pdf = 3,
        /// <summary>
        /// 非范本的分标段投标文件
        /// </summary>
        NonTealplateChapterBid = 4
    }
}
