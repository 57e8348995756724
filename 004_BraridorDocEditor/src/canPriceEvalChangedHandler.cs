namespace Braridor.Doc.Editor
{
    /// <summary>
    /// 是否启用投标报价评审的设置改变时通知
    /// </summary>
    public delegate void canPriceEvalChangedHandler(bool canPriceEval);
}
