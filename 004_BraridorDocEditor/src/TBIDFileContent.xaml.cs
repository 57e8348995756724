/*
 * Bid data file view: it fills the project info panel and shows the bid project's first-envelope
 * opening list, which the base class loads and sorts.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using Braridor.Doc.Model;

namespace Braridor.Doc.Editor
{
    /// <summary>
    /// 投标数据文件编辑：项目信息和开标一览表内容
    /// </summary>
    public partial class TBIDFileContent : PackageFileContent
    {
        public TBIDFileContent()
        {
            InitializeComponent();
        }

        protected override List<开标一览表明细> OpenList
        {
            // Only valid after OpenFile has set Data.
            get { return Data.投标工程.开标一览表.一信封; }
        }

        protected override ListView OpenListView
        {
            get { return lsvOpenList; }
        }

        protected override void OnOpened()
        {
            baseInfo.SetData(Data);
        }
    }
}
