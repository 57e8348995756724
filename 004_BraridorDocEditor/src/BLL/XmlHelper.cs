/*
 * Static XPath-based helpers that read one value from an XML file, or edit an XML string and
 * return the edited text. Each method loads a new XmlDocument with external resolution switched
 * off and selects the first node that matches the path. Every exception is swallowed, and failure
 * is reported through a sentinel return value: an empty string for Read, Insert and Delete, and
 * null for Update. An empty attribute name means the method works on the node's text or on the
 * node itself; a non-empty name targets that attribute.
 */
using System.Xml;

namespace Braridor.Doc.Editor.BLL
{
    public class XmlHelper
    {
        /// <summary>
        /// There is no instance state; every member is static.
        /// </summary>
        public XmlHelper() { }

        #region 读取XML节点
        /// <summary> 
        /// 读取XML文件制定节点的值
        /// </summary>
        /// <param name="path">XML文件路径</param>
        /// <param name="node">节点名称，如“/bookstore/book[1]/title”</param>
        /// <param name="attribute">属性，非必须</param> 
        public static string Read(string path, string node, string attribute)
        {
            string value = "";
            try
            {
                XmlDocument document = new XmlDocument();
                // A null resolver stops DTDs and external entities from being fetched while the
                // document loads.
                document.XmlResolver = null;
                document.Load(path);
                XmlNode xNode = document.SelectSingleNode(node);
                // If the path matches nothing, xNode is null; if the attribute is missing, the
                // indexer returns null. Either case throws and ends in the empty result, as does a
                // null attribute argument.
                value = attribute.Equals("") ? xNode.InnerText : xNode.Attributes[attribute].Value;
            }
            catch
            {
            }
            return value;
        }
        #endregion

        #region 新增节点
        /// <summary> 
        /// 新增XML节点
        /// </summary> 
        /// <param name="xml">XML内容</param> 
        /// <param name="node">要添加节点的父节点</param> 
        /// <param name="element">添加的节点名称</param> 
        /// <param name="attribute">添加的属性名称(非必须，可以为空)</param> 
        /// <param name="value">添加的节点值或属性值</param>
        public static string Insert(string xml, string node, string element, string attribute, string value)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.LoadXml(xml);
                XmlNode xNode = document.SelectSingleNode(node);
                // With an empty element name and a non-empty attribute, the attribute is set on
                // the selected node. If both are empty, nothing changes and the XML is returned
                // unmodified.
                if (element.Equals(""))
                {
                    if (!attribute.Equals(""))
                    {
                        XmlElement xe = (XmlElement)xNode;
                        xe.SetAttribute(attribute, value);
                    }
                }
                else
                {
                    // Example: xml "<Files />", node "/Files", element "File", attribute "name"
                    // and value "a" give "<Files><File name=\"a\" /></Files>".
                    XmlElement xElem = document.CreateElement(element);
                    if (attribute.Equals(""))
                        xElem.InnerText = value;
                    else
                        xElem.SetAttribute(attribute, value);
                    xNode.AppendChild(xElem);
                }
                return document.InnerXml;
            }
            catch
            {
                return "";
            }
        }
        #endregion

        #region 更新节点
        /// <summary> 
        /// 更新XML节点
        /// </summary> 
        /// <param name="xml">XML内容</param> 
        /// <param name="node">要修改的节点</param> 
        /// <param name="attribute">要更改的属性名称，非必须</param> 
        /// <param name="value">修改后的节点值或属性值</param> 
        public static string Update(string xml, string node, string attribute, string value)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.LoadXml(xml);
                XmlNode xNode = document.SelectSingleNode(node);
                // The cast throws when the match is not an element, such as an attribute or text
                // node, and the method then returns null.
                XmlElement xElem = (XmlElement)xNode;
                if (attribute.Equals(""))
                    xElem.InnerText = value;
                else
                    xElem.SetAttribute(attribute, value);
                return document.InnerXml;
            }
            catch
            {
                // Unlike Insert and Delete, failure here returns null, so callers must check for
                // null rather than an empty string.
                return null;
            }
        }
        #endregion

        #region 删除XML节点部分内容属性
        /// <summary> 
        /// 删除XML节点部分内容属性
        /// </summary> 
        /// <param name="xml">XML内容</param> 
        /// <param name="node">要删除的节点或属性</param> 
        /// <param name="attribute">要删除的属性名，为空时删除该节点</param> 
        public static string Delete(string xml, string node, string attribute)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.LoadXml(xml);
                XmlNode xNode = document.SelectSingleNode(node);
                XmlElement xElem = (XmlElement)xNode;
                // With no attribute, the matched node and its whole subtree are detached from its
                // parent. The cast above still requires the match to be an element.
                if (attribute.Equals(""))
                    xNode.ParentNode.RemoveChild(xNode);
                else
                    xElem.RemoveAttribute(attribute);
                return document.InnerXml;
            }
            catch
            {
                return string.Empty;
            }
        }
        #endregion
    }
}
