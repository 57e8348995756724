namespace Braridor.Doc.Base
{
    /// <summary>
    /// 范本的地区（包中 areaCode 的文字即成员名）。没有 areaCode 的范本为 Note。
    /// </summary>
    public enum FileAddressType
    {
        Note
    }
}
