/*
 * Turns a slash-separated tree path into an XPath that searches the whole data document by the
 * path's last one or two names.
 */
using System;

namespace Braridor.Doc.Editor.Common
{
    /// <summary>
    /// 把树节点路径（/A/B/C，各级 dbidentify）转换为数据 xml 中的 XPath
    /// </summary>
    public static class ConvertXpath
    {
        /// <summary>
        /// 分组节点：按最后一级名称在数据中任意位置查找，如 /A/B → //B
        /// </summary>
        public static string CovertToGroupXPath(string xpath)
        {
            var parts = Split(xpath);
            // An empty, null or slash-only path has no parts, so it is returned unchanged.
            return parts.Length == 0 ? xpath : "//" + parts[parts.Length - 1];
        }

        /// <summary>
        /// 分组下的数据项：按分组名和数据项名查找，如 /A/B/C → //B/C
        /// </summary>
        public static string CovertToGroupFieldXPath(string xpath)
        {
            var parts = Split(xpath);
            // A one-level path such as /A has no group name, so it falls back to //A.
            if (parts.Length < 2)
                return CovertToGroupXPath(xpath);
            return "//" + parts[parts.Length - 2] + "/" + parts[parts.Length - 1];
        }

        private static string[] Split(string xpath)
        {
            return (xpath ?? "").Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
