/*
 * Both strings start as null; the class only holds them and checks nothing.
 */
namespace Braridor.Doc.Editor.Common
{
    /// <summary>
    /// 编辑控件对应的数据项
    /// </summary>
    public class DataXmlAttributes
    {
        public string DBIdentify { get; set; }

        public string DBType { get; set; }
    }
}
