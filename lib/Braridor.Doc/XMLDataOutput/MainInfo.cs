/*
 * Holds the bid letter fields that ReadPackageData reads from a package's data.xml; a field stays
 * null when its element is missing or blank.
 */
using System;

namespace XMLDataOutput
{
    /// <summary>
    /// 投标函的内容
    /// </summary>
    public class MainInfo
    {
        public string TendererName { get; set; }
        /// <summary>
        /// Falls back to the package's document data option when data.xml gives no project name.
        /// </summary>
        public string ProjectName { get; set; }
        public string ChapterName { get; set; }
        public string TendereeName { get; set; }
        public string TheLegalRepresentative { get; set; }
        public string Address { get; set; }
        public string PostCode { get; set; }
        public string Telephone { get; set; }
        public string Fax { get; set; }
        public string WebSite { get; set; }
        /// <summary>
        /// 投标报价（小写），不是数字时为 null
        /// </summary>
        public decimal? Amount { get; set; }
        /// <summary>
        /// Quote in words, taken from QUOTECAPITAL/01, or from QUOTECAPITAL when that is absent.
        /// </summary>
        public string AmountZh { get; set; }
        /// <summary>
        /// 保证金（小写，原文）
        /// </summary>
        public string DepositAmount { get; set; }
        public string DepositAmountZh { get; set; }
        /// <summary>
        /// 工期
        /// </summary>
        public string Period { get; set; }
        public string TargetQuality { get; set; }
        public string Remark { get; set; }
        /// <summary>
        /// Null when CREATEDATE is missing or doesn't parse as a date.
        /// </summary>
        public DateTime? CreateDate { get; set; }
    }
}
