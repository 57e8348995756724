using System;

namespace Braridor.Doc.Helper
{
    /// <summary>
    /// 标段
    /// </summary>
    public class DocumentChapterInfo
    {
        public Guid UniqueId { get; set; }

        public string ChapterName { get; set; }

        /// <summary>
        /// 招标清单在文件包中的名称，没有时为空串
        /// </summary>
        public string BqPath { get; set; }

        /// <summary>
        /// 文件包中有招标清单
        /// </summary>
        public bool ExistedBq { get; set; }
    }

    /// <summary>
    /// 投标清单（文件包中的 TendererBillFile.xml）
    /// </summary>
    public class TendererBillInfo
    {
        /// <summary>
        /// 所属标段
        /// </summary>
        public Guid UniqueId { get; set; }

        /// <summary>
        /// 投标清单在文件包中的名称
        /// </summary>
        public string BqPath { get; set; }
    }

    /// <summary>
    /// 投标文件基本信息
    /// </summary>
    public class TendererFileBaseInfo
    {
        public string ProjectName { get; set; }

        public string ChapterName { get; set; }

        public string TendererName { get; set; }
    }

    /// <summary>
    /// 生成投标文件时附件 PDF 与主 PDF 的对应
    /// </summary>
    public class AttachmentMapping
    {
        /// <summary>
        /// 附件文件
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// 在主 PDF 中的页码（从 0 起）
        /// </summary>
        public int PageIndex { get; set; }
    }
}
