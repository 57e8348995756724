/*
 * Defines FileType, whose default value is 未定义 and which has two other members. Also defines
 * TendeeBillInfo, which holds a bill file name and the name of its chapter. Its ExportState works
 * out a display status from the file name alone.
 */
using Bid.Framework.Xpf;
using Bid.Library;
using Bid.Library.CA;
using Braridor.Doc.Helper;

namespace Braridor.Doc.Editor.BLL
{
    /// <summary>
    /// 文件类型
    /// </summary>
    public enum FileType
    {
        /// <summary>
        /// As the first member, 未定义 is the zero value, so a FileType that was never set reads as
        /// this value.
        /// </summary>
        未定义,
        Tendee,
        Tenderer
    }
    public class TendeeBillInfo
    {
        /// <summary>
        /// 清单文件名
        /// </summary>
        private string m_FileName;
        public string FileName
        {
            get { return m_FileName; }
            set { m_FileName = value; }
        }
        /// <summary>
        /// 所属章节名
        /// </summary>
        private string m_ChapterName;
        public string ChapterName
        {
            get { return m_ChapterName; }
            set { m_ChapterName = value; }
        }
        /// <summary>
        /// 导入状态
        /// </summary>
        public string ExportState
        {
            // A null or empty file name gives "未导入"; any other name gives "已导入".
            get
            {
                if (string.IsNullOrEmpty(m_FileName))
                    return "未导入";
                return "已导入";
            }
        }
    }
}
