/*
 * Finds the package's tenderer bill through DocumentHelper and reports which chapter holds it.
 */
using Braridor.Doc.Helper;

namespace Braridor.Doc.Base
{
    public static class FileBusiness
    {
        /// <summary>
        /// 投标报价所在的章节（章节的 UniqueId），包中没有投标报价时为空串。
        /// </summary>
        public static string GetTBChapter(string path)
        {
            TendererBillInfo bill = DocumentHelper.GetTendererBill(path);
            // A bill without a BqPath counts as no bill, so the result is an empty string rather
            // than its id.
            if (bill == null || string.IsNullOrEmpty(bill.BqPath))
                return string.Empty;
            return bill.UniqueId.ToString();
        }
    }
}
