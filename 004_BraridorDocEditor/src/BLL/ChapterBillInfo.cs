/*
 * Pairs a chapter's Guid with the path of its bill file, as a plain holder with no logic.
 */
using Bid.Library;
using Braridor.Doc.Helper;
using Braridor.Doc.Model;
using System;

namespace Braridor.Doc.Editor.BLL
{
    public class ChapterBillInfo
    {
        /// <summary>
        /// 章节ID
        /// </summary>
        public Guid ChapterID { get; set; }
        /// <summary>
        /// 清单文件路径
        /// </summary>
        public string CJZPath { get; set; }
    }
}
