/*
 * Three enums with fixed integer values: an opening-list field's data type, a file package's data
 * type, and the bid-evaluation mode.
 */
namespace Braridor.Doc.Model
{
    /// <summary>
    /// 开标一览表字段的数据类型（开标一览表明细.数据类型）
    /// </summary>
    public enum OpenListFieldDataType
    {
        /// <summary>
        /// The explicit numbers keep each member's value even if members are reordered.
        /// </summary>
        文本 = 0,
        金额 = 1,
        时间 = 2,
        费率 = 3
    }

    /// <summary>
    /// 文件包的数据类型，同 招标项目.数据类型
    /// </summary>
    public enum PakcageDataType
    {
        ZBIDFile = 0,
        ZBIDProductionControlFile = 1,
        TBIDFile = 2,
        TBIDProductionControlFile = 3
    }

    /// <summary>
    /// 评标方式：Data 为文件包带评标办法数据（EvalMethod.xml）
    /// </summary>
    public enum BidEvaluationMode
    {
        None = 0,
        Data = 1
    }
}
