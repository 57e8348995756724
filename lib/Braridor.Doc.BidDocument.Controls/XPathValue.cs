namespace Braridor.Doc.BidDocument.Controls
{
    /// <summary>
    /// 写入文档的一个字段值
    /// </summary>
    public class XPathValue
    {
        /// <summary>字段路径</summary>
        public string XPath { get; set; }

        /// <summary>值</summary>
        public string Value { get; set; }

        /// <summary>字段类型（dbtype：datetime、richtextbox 等）</summary>
        public string Explain { get; set; }
    }
}
