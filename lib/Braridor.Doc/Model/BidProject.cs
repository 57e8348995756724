/*
 * XML model of Tenderer_Project.xml, read by DocumentHelper and BidLetterReader. XmlSerializer
 * maps class and property names directly to element and attribute names, so renaming any of them
 * changes which XML is read. Properties marked XmlAttribute are attributes and the rest are child
 * elements, nested from project to letter to price entries to unit-price items.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Braridor.Doc.Model
{
    /// <summary>
    /// 投标工程：投标文件包中的 Tenderer_Project.xml
    /// </summary>
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class 投标工程
    {
        #region Primitive properties
        [XmlAttribute()]
        public string 招标项目名称 { get; set; }

        [XmlAttribute()]
        public string 标段名称 { get; set; }

        [XmlAttribute()]
        public string 投标人名称 { get; set; }

        /// <summary>
        /// 0 范本（有投标函数据），1 通用（无数据标，PDF）
        /// </summary>
        [XmlAttribute()]
        public int 投标文件创建方式 { get; set; }

        [XmlAttribute()]
        public string 联系电话 { get; set; }
        #endregion

        #region Complex
        public 系统信息 系统信息 { get; set; }

        /// <summary>
        /// May be absent; readers then treat the project as single-envelope with no letters.
        /// </summary>
        public 投标工程投标函 投标函 { get; set; }
        #endregion
    }

    [XmlRoot(Namespace = "", IsNullable = false)]
    public class 系统信息
    {
        public 系统信息硬件信息 硬件信息 { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class 系统信息硬件信息
    {
        [XmlAttribute()]
        public string CPU编号 { get; set; }

        [XmlAttribute()]
        public string 硬盘编号 { get; set; }

        [XmlAttribute()]
        public string IP地址 { get; set; }

        [XmlAttribute()]
        public string MAC地址 { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class 投标工程投标函
    {
        [XmlAttribute()]
        public bool 是否采用双信封投标 { get; set; }

        /// <summary>
        /// Readers pick letters by 投标函类型: type 2 is the price letter, and the first letter of any
        /// other type supplies schedule, manager and quality.
        /// </summary>
        public List<投标工程投标函投标函明细> 投标函明细 { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class 投标工程投标函投标函明细
    {
        /// <summary>
        /// 0 单信封，1 第一信封，2 第二信封
        /// </summary>
        [XmlAttribute()]
        public int 投标函类型 { get; set; }

        [XmlAttribute()]
        public int 报价形式 { get; set; }

        [XmlAttribute()]
        public string 投标工期 { get; set; }

        [XmlAttribute()]
        public string 质量目标 { get; set; }

        [XmlAttribute()]
        public string 项目负责人 { get; set; }

        public List<投标报价明细> 投标报价汇总 { get; set; }
    }

    public class 投标报价明细
    {
        /// <summary>
        /// "01" 为主报价
        /// </summary>
        [XmlAttribute()]
        public string 报价类别 { get; set; }

        /// <summary>
        /// "01" 金额，"02" 下浮比例，"03" 折扣率，"04" 固定单价，"05" 费率，"10" 电子投标报价文件（文本）
        /// </summary>
        [XmlAttribute()]
        public string 投标报价方式 { get; set; }

        /// <summary>
        /// Serialized as a child element, not an attribute. When it is absent the value stays null,
        /// and GetPriceText outputs nothing for the amount-based methods.
        /// </summary>
        public decimal? 投标报价小写 { get; set; }

        [XmlAttribute()]
        public string 投标报价大写 { get; set; }

        [XmlAttribute()]
        public int 投标报价单位 { get; set; }

        [XmlAttribute()]
        public string 其它类型报价 { get; set; }

        /// <summary>
        /// GetPriceText reads it for method "04", turning each item into "name：price元".
        /// </summary>
        public List<固定单价明细> 固定单价汇总 { get; set; }
    }

    public class 固定单价明细
    {
        [XmlAttribute()]
        public string 单价项目名称 { get; set; }

        public decimal? 投标报价 { get; set; }
    }
}
