/*
 * Shows a bid project's basic information: SetData keeps the project, fills the control-price text
 * and evaluation-method caption directly, then sets the project as DataContext for bindings. It
 * also hides lcPriceBig when the price form is 1.
 */
using System.Windows;
using System.Windows.Controls;
using Braridor.Doc.Model;
namespace Braridor.Doc.Editor
{
    /// <summary>
    /// TBIDBaseInfoContent.xaml 的交互逻辑
    /// </summary>
    public partial class TBIDBaseInfoContent : UserControl
    {
        招标项目 _data;
        public TBIDBaseInfoContent()
        {
            InitializeComponent();
        }
        public void SetData(招标项目 data)
        {
            _data = data;
            RefreshControlsDataContext(data);
            this.DataContext = data;

            if (data.招标工程.招标控制价.价款形式 == 1)
            {
                lcPriceBig.Visibility = Visibility.Hidden;
            }
        }
        private void RefreshControlsDataContext(招标项目 data)
        {
            // Form 1 multiplies the amount by 100 and appends %, so 0.05 shows as "5.00%". Form 0
            // appends 元. Any other form keeps the raw value but still appends %.
            txtZAmount.Text = ((data.招标工程.招标控制价.价款形式 == 1 ? data.招标工程.招标控制价.招标控制价小写 * 100 : data.招标工程.招标控制价.招标控制价小写).ToString("f2") + (data.招标工程.招标控制价.价款形式 == 0 ? "元" : "%"));
            cmxZEvalmethodType.Text = GetEvalTypeCaption(data.评标办法类型);
        }
        private string GetEvalTypeCaption(int evalType)
        {
            switch (evalType)
            {
                case 1:
                    return "合理低价法";
                case 2:
                    return "综合评分法";
                case 3:
                    return "技术评分最低标价法";
                case 4:
                    return "经评审的最低投标价法";
                case 5:
                    return "其它";

            }
            // Codes outside 1 to 5 give an empty caption.
            return "";
        }
    }
}
