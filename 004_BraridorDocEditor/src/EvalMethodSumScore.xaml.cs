/*
 * Builds a text summary of standard scores and shows it in btScore. Items in the first envelope
 * whose 评审方式 is 1 are listed with their factors and scores, and the bid-price review score is
 * added when it is enabled. The grand total is summed while the list is built, then inserted after
 * the heading.
 */
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Braridor.Doc.Model;

namespace Braridor.Doc.Editor
{
    /// <summary>
    /// EvalMethodSumScore.xaml 的交互逻辑
    /// </summary>
    public partial class EvalMethodSumScore : UserControl
    {
        private 招标项目 _data;

        public EvalMethodSumScore()
        {
            InitializeComponent();
        }

        public virtual void RefreshScore(招标项目 data)
        {

            btScore.Text = "";
            _data = data;
            decimal totalScore = 0;
            StringBuilder scoreStr = new StringBuilder();
            scoreStr.Append("总分汇总:");
            // Reads the stored data directly, so a null argument throws here.
            foreach (评审项 pItem in _data.招标工程.评标办法.一信封)
            {
                // Items with any other review method are neither listed nor counted in the total.
                if (pItem.评审方式 == 1)
                {
                    scoreStr.AppendLine();
                    scoreStr.Append("-----------");
                    scoreStr.Append(pItem.评审项名称);
                    scoreStr.Append("-----------");
                    foreach (评审项评审项明细 ds in pItem.评审项明细)
                    {
                        scoreStr.AppendLine();
                        scoreStr.Append(ds.评审因素);
                        scoreStr.Append(":【");
                        scoreStr.Append(ds.标准分);
                        scoreStr.Append("】");

                        totalScore = totalScore + ds.标准分;
                    }
                }
            }
            // The price-review score is added only when 是否启用报价评审 is set, as it is listed.
            if (_data.是否启用报价评审)
                totalScore = _data.招标工程.投标报价评审.标准分 + totalScore;
            // The heading "总分汇总:" is five characters long, so the total lands right after the
            // colon. For example, factors of 30 and 20 plus a price score of 50 give "总分汇总:【100】".
            scoreStr.Insert(5, "【" + totalScore.ToString() + "】");

            scoreStr.AppendLine();
            // Appends the price-review line after a separator, below the item details.
            if (_data.是否启用报价评审)
            {
                scoreStr.AppendLine("-------------------------------");
                scoreStr.Append("投标报价评审:");
                scoreStr.Append("【");
                scoreStr.Append(_data.招标工程.投标报价评审.标准分);
                scoreStr.Append("】");
            }
            btScore.Text = scoreStr.ToString();
        }
    }
}
