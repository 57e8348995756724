/*
 * Kinds of row in the evaluation method settings tree, each naming what that row edits.
 */
namespace Braridor.Doc.Editor
{
    /// <summary>
    /// 设置项类型：评标办法设置树中一行所编辑的内容
    /// </summary>
    public enum SettingType
    {
        BaseSetting,
        EvalMethod,
        EvalmethodDetail,
        PriceEval,
        ManyPriceEval
    }
}
