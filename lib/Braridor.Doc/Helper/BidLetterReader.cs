/*
 * Turns the bid letters in a package's Tenderer_Project.xml into four display strings. Read loads
 * the project through DocumentHelper.GetTendererProject and takes schedule, manager and quality
 * from the first letter that is not a second-envelope letter. The price comes from the
 * second-envelope letter, with GetPriceText formatting each entry. Any failure, including a
 * missing project, is returned inside the ResultInfo instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bid.Library;
using Braridor.Doc.Model;

namespace Braridor.Doc.Helper
{
    /// <summary>
    /// 投标函的显示内容
    /// </summary>
    public class BidLetterInfo
    {
        public string TenderPrice { get; set; }

        public string Duration { get; set; }

        public string ProjectManager { get; set; }

        public string QualityTarget { get; set; }
    }

    /// <summary>
    /// 读取投标文件（.bid/.tbid）的投标函（Tenderer_Project.xml）
    /// </summary>
    public static class BidLetterReader
    {
        public static ResultInfo<BidLetterInfo> Read(string file)
        {
            try
            {
                投标工程 project = DocumentHelper.GetTendererProject(file);
                if (project == null)
                    throw new Exception("读取投标函失败！");
                var info = new BidLetterInfo();
                // A missing letter section or list counts as empty, so both lookups below give
                // null and a successful result with all-null fields is returned.
                var letters = project.投标函 == null || project.投标函.投标函明细 == null ? new List<投标工程投标函投标函明细>() : project.投标函.投标函明细;
                // 工期等在单信封或第一信封的投标函上，报价在第二信封（没有时在第一个）投标函上
                var first = letters.FirstOrDefault(item => item.投标函类型 != 2);
                // Example: letter types [1, 2] give first = type 1 and price = type 2, and a
                // single type 0 letter serves as both. Only [2] leaves first null, so Duration,
                // ProjectManager and QualityTarget stay null.
                var price = letters.FirstOrDefault(item => item.投标函类型 == 2) ?? letters.FirstOrDefault();
                if (first != null)
                {
                    info.Duration = first.投标工期;
                    info.ProjectManager = first.项目负责人;
                    info.QualityTarget = first.质量目标;
                }
                if (price != null && price.投标报价汇总 != null)
                    info.TenderPrice = string.Join("；", price.投标报价汇总.Select(GetPriceText).Where(item => item != string.Empty));
                return new ResultInfo<BidLetterInfo>(info);
            }
            catch (Exception ex)
            {
                return new ResultInfo<BidLetterInfo>(ex);
            }
        }

        /// <summary>
        /// Formats one entry by method code. "01" with 1234.5 gives "1234.50元", "02" with -0.05
        /// gives "下浮5%", and "05" with 0.035 gives "3.5%". "04" joins its items as "name：price元",
        /// and "10" uses the free text. Any other code, such as "03", gives an empty string.
        /// </summary>
        private static string GetPriceText(投标报价明细 item)
        {
            string text;
            switch (item.投标报价方式)
            {
                case "01":
                    text = item.投标报价小写.HasValue ? item.投标报价小写.Value.ToString("f2") + "元" : string.Empty;
                    break;
                case "02":
                    text = item.投标报价小写.HasValue ? "下浮" + (-item.投标报价小写.Value * 100).ToString("0.##") + "%" : string.Empty;
                    break;
                case "05":
                    text = item.投标报价小写.HasValue ? (item.投标报价小写.Value * 100).ToString("0.##") + "%" : string.Empty;
                    break;
                case "04":
                    text = item.固定单价汇总 == null ? string.Empty
                        : string.Join("，", item.固定单价汇总.Select(p => p.单价项目名称 + "：" + (p.投标报价.HasValue ? p.投标报价.Value.ToString("f2") + "元" : "")));
                    break;
                case "10":
                    text = item.其它类型报价 ?? string.Empty;
                    break;
                default:
                    text = string.Empty;
                    break;
            }
            // The main category "01" and empty texts return as they are; for example, category
            // "02" becomes "报价类别02：" followed by the text.
            if (text == string.Empty || item.报价类别 == "01")
                return text;
            return DocumentHelper.GetPriceTypeNameByCode(item.报价类别) + "：" + text;
        }
    }
}
