/*
 * Edits one 评审项评审项明细 bound as DataContext and shows the score field only when SetData is told the
 * evaluation is scored. Text edits copy 评审因素 into the linked tree node, and both text and spin
 * edits raise Event_RefreshScore.
 */
using System.Windows;
using System.Windows.Controls;
using Bid.Controls.Xpf;
using DevExpress.Xpf.Editors.Internal;
using DevExpress.Xpf.Editors.Settings;

namespace Braridor.Doc.Editor
{
    /// <summary>
    /// EvalMethodDetailInfoSetting.xaml 的交互逻辑
    /// </summary>
    public partial class EvalMethodDetailInfoSetting : UserControl
    {

        public delegate void RefreshScore();
        public event RefreshScore Event_RefreshScore;

        private Braridor.Doc.Model.评审项评审项明细 _data;
        /// <summary>
        /// A tree entry whose Name follows 评审因素; it is supplied by SetData together with _data.
        /// </summary>
        private SettingInfo _TreeItem;



        public EvalMethodDetailInfoSetting()
        {
            InitializeComponent();
        }



        public void SetData(Braridor.Doc.Model.评审项评审项明细 data,bool isScoreEval,SettingInfo treeItem)
        {
            _data = data;

            _TreeItem = treeItem;


            this.DataContext = data;
            if (isScoreEval)
            {
                lcScore.Visibility = Visibility.Visible;

            }
            else
                lcScore.Visibility = Visibility.Collapsed;





        }



        private void BidTextEdit_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (_data != null && this.IsLoaded)
            {
                // Copies the bound 评审因素 into the tree node label; this is skipped before load or
                // before SetData.
                _TreeItem.Name = _data.评审因素;

            }

            // Raised even when the guard above skips the rename.
            Event_RefreshScore.Invoke();

        }

        private void BidSpinEdit_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {



            Event_RefreshScore.Invoke();
        }



    }
}
