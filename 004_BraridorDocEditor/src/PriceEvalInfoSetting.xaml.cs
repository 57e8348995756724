/*
 * Binds a 招标项目招标工程投标报价评审 object as DataContext through SetData and raises Event_RefreshScore
 * whenever the spin edit changes.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.LayoutControl;
using Bid.Controls.Xpf;
using DevExpress.Xpf.Editors;

namespace Braridor.Doc.Editor
{
    /// <summary>
    /// PriceEvalInfoSetting.xaml 的交互逻辑
    /// </summary>
    public partial class PriceEvalInfoSetting : UserControl
    {

        public delegate void RefreshScore();

        /// <summary>
        /// Carries no arguments, so the changed value is available only from the bound data.
        /// </summary>
        public event RefreshScore Event_RefreshScore;

        private Braridor.Doc.Model.招标项目招标工程投标报价评审 _data;
        public PriceEvalInfoSetting()
        {
            InitializeComponent();
        }


        public void SetData(Braridor.Doc.Model.招标项目招标工程投标报价评审 data)
        {

            // _data holds the same object that the bindings edit through DataContext.
            _data = data;
            this.DataContext = data;


        }



        private string GetMethodStr(string method)
        {
            string str = "___________";
            switch (method)
            {

                case "01":
                    str = "按1%计算";
                    break;
                case "02":
                    str = "插入法";
                    break;
                case "10":
                    str = "其它算法";
                    break;

            }
            return str;


        }

        private void BidSpinEdit_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
           
                // Raised on every change, with no IsLoaded or data check like the ones the other
                // editors' handlers use.
                Event_RefreshScore.Invoke();

        }
    }
}
