using System;

namespace Braridor.Doc.Editor.FileTools
{
    public class BidOpening_CompleteInfo
    {
        /// <summary>
        /// 对应招标文件ChapterInfo表中的Chapterid
        /// </summary>
        public int ChapterId { get; set; }

        /// <summary>
        /// 企业标识
        /// </summary>
        public Guid EnterpriseId { get; set; }

        /// <summary>
        /// 报价决标对象的投标报价，当传出项为报价总金额项时存储决标限价，其他情形请应用程序
        /// 根据对应表的要求存储决标规则金额或是长度
        /// </summary>
        public decimal? total { get; set; }

        /// <summary>
        /// 报价文件中报价来源所对应的计量单位，传出项为报价总金额项时此项为0
        /// </summary>
        public int AmountUnit { get; set; }

        /// <summary>
        /// 当对象对应报价规则名称“工程量清单报价”时，此项记录对应金额的简称
        /// </summary>
        public string AmountSummary { get; set; }

        /// <summary>
        /// 当对象对应报价规则名称“施工组织设计”时，此项记录质量目标
        /// </summary>
        public string QualityTarget { get; set; }

        /// <summary>
        /// 当对象对应报价规则名称“施工组织设计”时，此项记录工期
        /// </summary>
        public string Duration { get; set; }

        /// <summary>
        /// 当对象对应报价规则名称“保证金”时，存储该保证金的格式
        /// </summary>
        public string BaoZhengJin { get; set; }

        /// <summary>
        /// 所有与报价决标数据所在的标书文件编号
        /// </summary>
        public Guid FileId { get; set; }

        /// <summary>
        /// 投标保证金说明，只有对应报价规则为投标保证金时才使用
        /// </summary>
        public string DepositRemark { get; set; }

        /// <summary>
        /// 决标内容总报价显示
        /// 人民币形式为2000.00 元
        /// 不是人民币形式为简称加百分比（如 下浮 5.00%）
        /// </summary>
        public string AmmountDisplay
        {
            get
            {
                // A null total gives an empty string in both branches. The output follows the
                // current culture.
                if (this.AmountUnit == 0) // 人民币
                    return !this.total.HasValue ? string.Empty : $"{this.total.Value:F2} 元";
                else
                    return !this.total.HasValue ? string.Empty : $"{AmountSummary} {this.total.Value:P2}";
            }
        }
    }
}
