/*
 * Reads evaluation-related values from data.xml and from a package's unit-price and
 * evaluation-method entries. SelectDataNode walks a slash path down nested elements matched by
 * dbidentify, and GetPathInerText returns the end node's text. NeedVerifyAmmount decides from
 * EvalMethod.xml whether amounts need checking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Bid.BqFileExt.Model;
using Braridor.Doc.Model;

namespace Braridor.Doc.Helper
{
    public static class EvalDataHelper
    {
        /// <summary>
        /// 节点的文本；路径为空或没有节点时为空串。路径见 SelectDataNode
        /// </summary>
        public static string GetPathInerText(XmlDocument doc, string xpath)
        {
            XmlNode node = SelectDataNode(doc, xpath, true);
            return node == null ? string.Empty : node.InnerText;
        }

        /// <summary>
        /// data.xml 中逻辑路径（如 /TENDERER_DOCUMENT/T_D_FJS_BIDLETTER/QUOTE/01）所指的节点：
        /// 从根元素起，前面各段为 dbidentify 相同的 group，最后一段为 field（isField 为 false 时也是 group）。
        /// 路径为空或没有节点时为 null
        /// </summary>
        public static XmlNode SelectDataNode(XmlDocument doc, string path, bool isField)
        {
            string[] parts = (path ?? string.Empty).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            // An empty path gives null, not the root, and the first segment is matched among the
            // root's children rather than against the root itself.
            XmlNode node = parts.Length == 0 ? null : doc.DocumentElement;
            for (int i = 0; i < parts.Length && node != null; i++)
            {
                string kind = i < parts.Length - 1 || !isField ? "group" : "field";
                // Example: "/A/B/01" with isField true finds group A under the root, then group B,
                // then field 01. Only direct child elements are searched and the first match wins;
                // a miss leaves node null and ends the loop.
                node = node.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.Name == kind && e.GetAttribute("dbidentify") == parts[i]);
            }
            return node;
        }

        /// <summary>
        /// 固定单价的明细
        /// </summary>
        public static IEnumerable<固定单价明细> GetDetail(FixedUnitPrice price)
        {
            return price.Items.Select(item => new 固定单价明细 { 单价项目名称 = item.Name, 投标报价 = item.UnitPrice }).ToList();
        }

        /// <summary>
        /// 某报价类别的固定单价明细
        /// </summary>
        public static IEnumerable<固定单价明细> GetUnitPriceFromFileData(FixedUnitPriceCollection prices, string 报价类别)
        {
            return prices.Items.Where(item => item.BidPriceType == 报价类别).SelectMany(GetDetail).ToList();
        }

        /// <summary>
        /// 投标函的投标报价是否要核对（大小写金额）：主报价以金额（"01"）报价时要核对，没有评标办法时按金额报价
        /// </summary>
        public static bool NeedVerifyAmmount(string file)
        {
            评标办法 method = DocumentHelper.GetEvalMethod(file);
            if (method == null || method.评标参数 == null || method.评标参数.报价汇总 == null)
                return true;
            // The main category "01" decides, or the first entry if there is none. Example:
            // entries [category 02 by method 01, category 01 by method 02] pick category 01, so
            // the result is false.
            var main = method.评标参数.报价汇总.FirstOrDefault(item => item.报价类别 == "01") ?? method.评标参数.报价汇总.FirstOrDefault();
            return main == null || main.投标报价方式 == "01";
        }
    }
}
