/*
 * Tender data file view: the base class fills the opening list from the tender project, then
 * OnOpened builds a new evaluation method panel for the loaded data.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using Braridor.Doc.Model;

namespace Braridor.Doc.Editor
{
    /// <summary>
    /// 招标数据文件编辑：开标一览表和评标办法
    /// </summary>
    public partial class ZBIDFileContent : PackageFileContent
    {
        private EvalMethodContent evalMethodContent;

        public ZBIDFileContent()
        {
            InitializeComponent();
        }

        protected override List<开标一览表明细> OpenList
        {
            get { return Data.招标工程.开标一览表.一信封; }
        }

        protected override ListView OpenListView
        {
            get { return lsvOpenList; }
        }

        protected override void OnOpened()
        {
            // 固定的多轮报价、报价评审行排在最后
            int endIndex = (Data.是否启用多轮报价 ? 1 : 0) + (Data.是否启用报价评审 ? 1 : 0);
            // endIndex is 2 when multi-round pricing and price review are both on, 1 when only one
            // is on, and 0 when neither is. Each open replaces any earlier panel.
            evalMethodContent = new EvalMethodContent(endIndex);
            tabEvalMethod.Content = evalMethodContent;
            evalMethodContent.OpenFile(Data);
        }
    }
}
