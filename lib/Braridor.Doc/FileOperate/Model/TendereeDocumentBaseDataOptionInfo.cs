using System;
using System.Collections.Generic;

namespace Braridor.Doc.FileOperate.Model
{
    /// <summary>
    /// 招标人提供的文件基础数据（文件包中的 projectInfo.xml）
    /// </summary>
    public class TendereeDocumentBaseDataOptionInfo
    {
        /// <summary>
        /// 招标项目名称
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// 标段
        /// </summary>
        public List<TendereeDocumentChapterInfo> Chapters { get; set; }
    }

    /// <summary>
    /// 标段
    /// </summary>
    public class TendereeDocumentChapterInfo
    {
        public Guid UniqueId { get; set; }

        public string ChapterName { get; set; }

        /// <summary>
        /// 标段有工程量清单（招标清单）
        /// </summary>
        public bool HasTbf { get; set; }

        /// <summary>
        /// 招标清单在文件包中的名称，没有时为空
        /// </summary>
        public string BqPath { get; set; }
    }
}
