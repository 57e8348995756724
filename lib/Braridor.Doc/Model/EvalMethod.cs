/*
 * XML model of EvalMethod.xml: the double-envelope flag, used when the project has no letter
 * section, and the price entries whose main category decides whether amounts are verified.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Braridor.Doc.Model
{
    /// <summary>
    /// 评标办法：文件包中的 EvalMethod.xml
    /// </summary>
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class 评标办法
    {
        [XmlAttribute()]
        public bool 是否采用双信封报价 { get; set; }

        public 评标办法评标参数 评标参数 { get; set; }
    }

    [XmlType(AnonymousType = true)]
    public class 评标办法评标参数
    {
        [XmlAttribute()]
        public int 报价形式 { get; set; }

        public List<报价明细> 报价汇总 { get; set; }
    }

    public class 报价明细
    {
        [XmlAttribute()]
        public string 报价类别 { get; set; }

        [XmlAttribute()]
        public string 投标报价方式 { get; set; }
    }
}
