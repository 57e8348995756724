/*
 * XML model of Tenderee_Project.xml, deserialized through DocumentHelper's Read. Among the code
 * here, only GetPakcageDataType reads it, and only 数据类型. The tree holds the tender side
 * (evaluation items, price review, parameters, opening list, control price) and the bidder side's
 * own opening list. As in the other models, class and property names are the XML names, and
 * attributes are parsed by XML rules, so decimals use a dot.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Braridor.Doc.Model
{
    /// <summary>
    /// 招标项目：招标文件（数据类型 0/1）或投标文件（2/3）的项目数据
    /// </summary>
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class 招标项目
    {
        #region Primitive properties
        /// <summary>
        /// 0 招标文件，1 招标文件（生产控制），2 投标文件，3 投标文件（生产控制），同 PakcageDataType
        /// </summary>
        [XmlAttribute()]
        public int 数据类型 { get; set; }

        /// <summary>
        /// 1 合理低价法，2 综合评分法，3 技术评分最低标价法，4 经评审的最低投标价法，5 其它
        /// </summary>
        [XmlAttribute()]
        public int 评标办法类型 { get; set; }

        [XmlAttribute()]
        public bool 是否启用多轮报价 { get; set; }

        [XmlAttribute()]
        public bool 是否启用报价评审 { get; set; }

        [XmlAttribute()]
        public bool 初始化完成 { get; set; }
        #endregion

        #region Complex
        /// <summary>
        /// Either branch may be absent, which leaves the property null.
        /// </summary>
        public 招标项目招标工程 招标工程 { get; set; }

        public 招标项目投标工程 投标工程 { get; set; }
        #endregion
    }

    [XmlType(AnonymousType = true)]
    public class 招标项目招标工程
    {
        public 招标项目招标工程评标办法 评标办法 { get; set; }

        public 招标项目招标工程投标报价评审 投标报价评审 { get; set; }

        public 招标项目招标工程投标多轮报价 投标多轮报价 { get; set; }

        public 招标项目招标工程评标参数 评标参数 { get; set; }

        public 开标一览表 开标一览表 { get; set; }

        public 招标项目招标工程招标控制价 招标控制价 { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class 招标项目投标工程
    {
        public 开标一览表 开标一览表 { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class 招标项目招标工程评标办法
    {
        /// <summary>
        /// Serialized as an 一信封 element wrapping one 评审项 element per item, since no XmlElement
        /// attribute flattens the list.
        /// </summary>
        public List<评审项> 一信封 { get; set; }
    }

    public class 评审项
    {
        [XmlAttribute()]
        public int 序号 { get; set; }

        [XmlAttribute()]
        public string 评审项名称 { get; set; }

        /// <summary>
        /// 0 合格制，1 评分制
        /// </summary>
        [XmlAttribute()]
        public int 评审方式 { get; set; }

        /// <summary>
        /// Parsed as an XML decimal such as "12.5"; a missing attribute leaves 0.
        /// </summary>
        [XmlAttribute()]
        public decimal 合计 { get; set; }

        /// <summary>
        /// 0 平均值，1 去掉最高和最低后平均，2 组长指定
        /// </summary>
        [XmlAttribute()]
        public int 分数汇总算法 { get; set; }

        [XmlAttribute()]
        public bool 三分之二废标规则 { get; set; }

        /// <summary>
        /// Same wrapping: each detail is a 评审项评审项明细 element inside 评审项明细.
        /// </summary>
        public List<评审项评审项明细> 评审项明细 { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class 评审项评审项明细
    {
        [XmlAttribute()]
        public int 序号 { get; set; }

        [XmlAttribute()]
        public string 评审因素 { get; set; }

        [XmlAttribute()]
        public string 评审标准 { get; set; }

        [XmlAttribute()]
        public decimal 标准分 { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class 招标项目招标工程投标报价评审
    {
        [XmlAttribute()]
        public decimal 标准分 { get; set; }

        /// <summary>
        /// "01" 按1%计算，"02" 插入法，"10" 其它算法
        /// </summary>
        [XmlAttribute()]
        public string 不足百分之一采用的算法 { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class 招标项目招标工程投标多轮报价
    {
    }

    [XmlType(AnonymousType = true)]
    public class 招标项目招标工程评标参数
    {
        /// <summary>
        /// "01","02","03","06","10"
        /// </summary>
        [XmlAttribute()]
        public string 评标基准价算法 { get; set; }

        [XmlAttribute()]
        public bool 是否启动投标报价评审 { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class 招标项目招标工程招标控制价
    {
        /// <summary>
        /// 0 元，1 百分比
        /// </summary>
        [XmlAttribute()]
        public int 价款形式 { get; set; }

        [XmlAttribute()]
        public decimal 招标控制价小写 { get; set; }
    }

    /// <summary>
    /// Shared by the tender and bidder branches, so a change here affects both opening lists.
    /// </summary>
    public class 开标一览表
    {
        /// <summary>
        /// Wrapped as an 一信封 element containing 开标一览表明细 elements.
        /// </summary>
        public List<开标一览表明细> 一信封 { get; set; }
    }

    public class 开标一览表明细
    {
        [XmlAttribute()]
        public int 序号 { get; set; }

        [XmlAttribute()]
        public string 显示名称 { get; set; }

        [XmlAttribute()]
        public bool 是否显示 { get; set; }

        /// <summary>
        /// OpenListFieldDataType
        /// </summary>
        [XmlAttribute()]
        public int 数据类型 { get; set; }

        [XmlAttribute()]
        public bool 系统内置字段 { get; set; }

        [XmlAttribute()]
        public string 字段名 { get; set; }

        [XmlAttribute()]
        public string 内容 { get; set; }
    }
}
