namespace Braridor.Doc.Editor.Common
{
    /// <summary>
    /// 资信数据树节点的信息
    /// </summary>
    public class TreeViewItemTag
    {
        /// <summary>
        /// 由各级 dbidentify 组成的路径，如 /A/B
        /// </summary>
        public string XPath { get; set; }

        public bool IsRepeat { get; set; }

        /// <summary>
        /// 模板节点名：group 或 field
        /// </summary>
        public string NodeName { get; set; }

        public string DbType { get; set; }
    }
}
