namespace Braridor.Doc.BidDocument.Controls.PackageSaver
{
    /// <summary>
    /// 文件包类型
    /// </summary>
    public enum EnumBidType
    {
        /// <summary>
        /// 普通文档（包中没有类型）
        /// </summary>
        Doc,
        /// <summary>
        /// 标准格式招标文件
        /// </summary>
        Standerd,
        /// <summary>
        /// 投标文件
        /// </summary>
        TED,
        /// <summary>
        /// 由下载的招标文件生成的投标文件
        /// </summary>
        Online
    }
}
