/*
 * Keeps the 招标项目招标工程投标多轮报价 passed to SetData in _data; unlike the other editors, it does not set
 * this object as DataContext.
 */
using System.Windows;
using System.Windows.Controls;


namespace Braridor.Doc.Editor
{
    /// <summary>
    /// ManyPriceEvalInfoSetting.xaml 的交互逻辑
    /// </summary>
    public partial class ManyPriceEvalInfoSetting : UserControl
    {

        private Braridor.Doc.Model.招标项目招标工程投标多轮报价 _data;

        public ManyPriceEvalInfoSetting()
        {
            InitializeComponent();

        }

        public void SetData(Braridor.Doc.Model.招标项目招标工程投标多轮报价 data)
        {
            _data = data;

        }




    }
}
