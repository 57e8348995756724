/*
 * Edits the evaluation parameters object given to SetData, which becomes the DataContext for the
 * bindings. Its 评标基准价算法 code is mapped to a cmbBasePrice index and written back when the selection
 * changes. The price-review checkbox writes 是否启动投标报价评审 and reports the new value through
 * canPriceEvalChanged. SetData must run before the checkbox handlers, because they use _data
 * without checking it.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.LayoutControl;
using Bid.Controls.Xpf;

namespace Braridor.Doc.Editor
{
    /// <summary>
    /// EvalBaseInfoSetting.xaml 的交互逻辑
    /// </summary>
    public partial class EvalBaseInfoSetting : UserControl
    {
        /// <summary>
        /// Raised with the new value of 是否启动投标报价评审 after either checkbox handler stores it; both
        /// handlers skip the call when there are no subscribers.
        /// </summary>
        public event canPriceEvalChangedHandler canPriceEvalChanged;

        /// <summary>
        /// Null until SetData runs, which is why cmbBasePrice_SelectedIndexChanged checks it before
        /// writing back.
        /// </summary>
        private Braridor.Doc.Model.招标项目招标工程评标参数 _data;




        public EvalBaseInfoSetting()
        {
            InitializeComponent();

        }


        /// <summary>
        /// 设定页面数据
        /// </summary>
        public void SetData(Braridor.Doc.Model.招标项目招标工程评标参数 data)
        {
            this.DataContext = data;
            _data = data;
            // Codes map to indexes 01→0, 02→1, 03→2, 06→3 and 10→4, so "06" selects index 3; any
            // other code leaves the current selection unchanged.
            switch (data.评标基准价算法)
            {
                case "01":
                    cmbBasePrice.SelectedIndex = 0;
                    break;
                case "02":
                    cmbBasePrice.SelectedIndex = 1;
                    break;
                case "03":
                    cmbBasePrice.SelectedIndex = 2;
                    break;

                case "06":
                    cmbBasePrice.SelectedIndex = 3;
                    break;

                case "10":
                    cmbBasePrice.SelectedIndex = 4;
                    break;

            }
        }

        /// <summary>
        /// A value of 1 hides the base-price algorithm group; any other value shows it.
        /// </summary>
        public void ChangeEvalMethod(int evalmethod)
        {
            if (evalmethod == 1)
                lcBasePriceEvalMethod.Visibility = Visibility.Collapsed;
            else
                lcBasePriceEvalMethod.Visibility = Visibility.Visible;
        }

        private void cmbBasePrice_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // Selection changes raised before the control is loaded, or before SetData has
            // supplied data, are ignored.
            if (this.IsLoaded && _data != null)
            {
                // This reverses the mapping in SetData, so index 4 writes "10"; index -1 or any
                // unlisted index leaves the stored code as it was.
                switch (cmbBasePrice.SelectedIndex)

                {
                    case 0:
                        _data.评标基准价算法 = "01";
                        break;
                    case 1:
                        _data.评标基准价算法 = "02";

                        break;
                    case 2:
                        _data.评标基准价算法 = "03";

                        break;

                    case 3:
                        _data.评标基准价算法 = "06";

                        break;

                    case 4:
                        _data.评标基准价算法 = "10";

                        break;

                }
            }
        }

        /// <summary>
        /// The value is stored on the data first, so subscribers receive the updated flag.
        /// </summary>
        private void cbxPriceEval_Checked(object sender, RoutedEventArgs e)
        {
            this._data.是否启动投标报价评审 = true;

            if(this.canPriceEvalChanged != null)
                this.canPriceEvalChanged(this._data.是否启动投标报价评审);

        }

        /// <summary>
        /// This mirrors the Checked handler but stores false before notifying.
        /// </summary>
        private void cbxPriceEval_Unchecked(object sender, RoutedEventArgs e)
        {
            this._data.是否启动投标报价评审 = false;

            if (this.canPriceEvalChanged != null)
                this.canPriceEvalChanged(this._data.是否启动投标报价评审);


        }
    }
}
