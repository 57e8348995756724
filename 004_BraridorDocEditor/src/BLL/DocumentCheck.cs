/*
 * Validates one data item against rules in a template XML. CheckFile builds a slash path from the
 * dbidentify attributes of the item and its ancestors. It uses that path twice: FlowDocChecker
 * finds the matching element in the flow document, and FindField finds the matching field node in
 * the template. ValidateFiled then returns the first rule the value breaks. Each failure is added
 * to CheckList along with the element, and the list keeps growing across calls on the shared
 * Instance.
 */
using Braridor.Doc.BidDocument.Controls.Commands;
using Braridor.Doc.BidDocument.Controls.LogicModel;
using Braridor.Doc.Editor.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Documents;
using System.Xml;
using System.Xml.Linq;

namespace Braridor.Doc.Editor.BLL
{
    public class DocumentCheck
    {
        /// <summary>
        /// Lazy builds a single shared instance the first time Instance is read. The constructor is
        /// still public, so separate instances with their own lists can also be created.
        /// </summary>
        private static readonly Lazy<DocumentCheck> _instance = new Lazy<DocumentCheck>(() => new DocumentCheck());
        public static DocumentCheck Instance
        {
            get { return _instance.Value; }
        }

        private List<CheckedInfo> checkList;

        public List<CheckedInfo> CheckList
        {
            get { return checkList; }
            set { checkList = value; }
        }

        public DocumentCheck()
        {
            CheckList = new List<CheckedInfo>();
        }


        public void CheckFile(XElement dataItem, FlowDocument flowDocument,XmlDocument templateXml)
        {
            string dataValue = dataItem.Value;
            string xpath = GetFieldXpath(dataItem);
            ElementLogicText ele = FlowDocChecker.GetItemByXPath(flowDocument, xpath);
            if (ele != null)
            {
                var template = FindField(templateXml, xpath);
                if (template != null)
                {
                    var error = ValidateFiled(template.Attributes, dataValue);
                    // A failure on a template field that has no cnname attribute is dropped and
                    // never reaches CheckList.
                    if (error != string.Empty && template.Attributes["cnname"] != null)
                    {
                        string errText = template.Attributes["cnname"].Value + error + "\n";
                        CheckedInfo check = new CheckedInfo {
                            ErrorText = errText,
                            Element = ele
                        };
                        this.CheckList.Add(check);
                    }
                }
            }
        }


        /// <summary>
        /// Climbs until it reaches a node with no parent, so the root's own dbidentify is left out.
        /// For example, root &gt; a &gt; b gives "/a/b". Every non-root ancestor must carry a
        /// dbidentify attribute.
        /// </summary>
        private string GetFieldXpath(XElement field)
        {
            string xpath = "";
            while (field.Parent != null)
            {
                xpath = "/" + field.Attribute("dbidentify").Value + xpath;
                field = field.Parent;
            }
            return xpath;
        }

        private XmlNode FindField(XmlDocument xmlDoc, string xPath)
        {
            // RemoveEmptyEntries discards the empty segment before the leading slash, so "/a/b"
            // becomes [a, b].
            List<string> list = xPath.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            XmlNode currentNode = xmlDoc.SelectSingleNode("/body");
            // Every segment except the last is matched as a group under the previous node, and the
            // last segment is matched as a field. For "/a/b" this walks body/group[a] and then
            // looks for field[b].
            for (int i = 0; i < list.Count - 1; i++)
            {
                var xpath = "./" + GetGroupPathStr(list[i]);
                XmlNode node = currentNode.SelectSingleNode(xpath);
                if (node == null)
                {
                    return null;
                }
                else
                {
                    currentNode = node;
                }
            }
            if (currentNode == null)
            {
                return null;
            }
            return currentNode.SelectSingleNode("./" + GetFieldPathStr(list[list.Count - 1]));
        }

        private static string GetGroupPathStr(string name)
        {
            // The name is placed inside the quoted XPath predicate exactly as given.
            return string.Format("group[@dbidentify='{0}']", name);
        }

        private static string GetFieldPathStr(string name)
        {
            return string.Format("field[@dbidentify='{0}']", name);
        }



        /// <summary>
        /// Returns a message for the first failing rule, in the order the attributes appear, and
        /// later rules are not checked. An empty string means the value passed.
        /// </summary>
        private string ValidateFiled(XmlAttributeCollection attributes,string value)
        {
            foreach (XmlAttribute attr in attributes)
            {
                if (attr.Name.Equals("isrequire"))
                {
                    // Only the exact text "true" makes the field required.
                    if (attr.Value.Equals("true") && string.IsNullOrWhiteSpace(value))
                    {
                        return "为必填项";
                    }
                }
                else if (attr.Name.Equals("dbtype")) 
                {
                    switch (attr.Value)
                    {
                        // Only the integer type is checked; any other dbtype passes.
                        case "integer":
                            if (!IsNumber(value))
                            {
                                return "必须为数字";
                            }
                            break;
                    }
                }
                else if (attr.Name.Equals("maxlength"))
                {
                    int max = 0;
                    int.TryParse(attr.Value, out max);
                    // A maxlength of 0 or one that cannot be parsed means no limit. With maxlength
                    // 5, "abcdef" (length 6) fails.
                    if (max != 0 && value.Length > max)
                    {
                        return "长度不得大于" + max.ToString();
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>是否数字字符串</summary>
        /// <param name="strNumber">输入字符串</param>
        public static bool IsNumber(string strNumber)
        {
            // Matches any character outside 0-9. An empty string therefore passes, while "-1" and
            // "1.5" fail.
            Regex notNumberRegex = new Regex("[^0-9]");
            return !notNumberRegex.IsMatch(strNumber);
        }
    }
}
