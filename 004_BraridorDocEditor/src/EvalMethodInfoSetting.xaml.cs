/*
 * Edits one 评审项 bound as DataContext. SetData checks rbtnYesNo when 评审方式 is 0 and rbtnScore when
 * it is 1, and the radio handlers write those values back once the control is loaded. Edits to the
 * name are copied to the linked tree node.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors.Settings;
using Bid.Controls.Xpf;

namespace Braridor.Doc.Editor
{
    /// <summary>
    /// EvalMethodInfoSetting.xaml 的交互逻辑
    /// </summary>
    public partial class EvalMethodInfoSetting : UserControl
    {
        private Braridor.Doc.Model.评审项 _data;
        private SettingInfo _TreeItem;

        public EvalMethodInfoSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 设定模块数据
        /// </summary>
        public void SetData(Braridor.Doc.Model.评审项 data,SettingInfo treeItem)
        {

            _data = data;

            _TreeItem = treeItem;
            this.DataContext = data;

            this.rbtnYesNo.IsChecked = (data.评审方式 == 0);

            this.rbtnScore.IsChecked = (data.评审方式 == 1);

            // Every call resets 分数汇总算法 to 0, overwriting whatever value the loaded item held.
            _data.分数汇总算法 = 0;
    
        }


        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Writes 0 only after load and after SetData has supplied _data.
            if (this.IsLoaded)
            {

                if (_data != null)
                    _data.评审方式 = 0;

            }

        }

        private void rbtnScore_Click(object sender, RoutedEventArgs e)
        {
            // Sets 评审方式 to 1 under the same load and null guard as the handler above.
            if (this.IsLoaded)
            {
                if (_data != null)
                    _data.评审方式 = 1;

            }
        }

        private void BidTextEdit_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (_data != null && this.IsLoaded)
            {

                // Keeps the tree node label in step with the bound 评审项名称.
                _TreeItem.Name = _data.评审项名称;

            }

        }





    }
}
