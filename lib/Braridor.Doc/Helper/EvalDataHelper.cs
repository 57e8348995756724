using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using Bid.BqFileExt.Model;
using Braridor.Doc.Model;

namespace Braridor.Doc.Helper
{
    public static class EvalDataHelper
    {
        /// <summary>
        /// 节点的文本；路径为空、不是节点路径（如以数字为名的 "QUOTE/01"）或没有节点时为空串
        /// </summary>
        public static string GetPathInerText(XmlDocument doc, string xpath)
        {
            if (string.IsNullOrEmpty(xpath))
                return string.Empty;
            XmlNode node;
            try
            {
                node = doc.SelectSingleNode(xpath);
            }
            catch (XPathException)
            {
                return string.Empty;
            }
            return node == null ? string.Empty : node.InnerText;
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
            if (prices == null || prices.Items == null)
                return new List<固定单价明细>();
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
            var main = method.评标参数.报价汇总.FirstOrDefault(item => item.报价类别 == "01") ?? method.评标参数.报价汇总.FirstOrDefault();
            return main == null || main.投标报价方式 == "01";
        }
    }
}
