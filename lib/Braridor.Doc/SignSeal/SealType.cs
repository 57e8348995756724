namespace Braridor.Doc.SignSeal
{
    /// <summary>
    /// 签章类型：None 未签章，Seal 已用证书锁中的印章签章。
    /// </summary>
    public enum SealType
    {
        None,
        Seal
    }

    /// <summary>
    /// 签章的用户类型。
    /// </summary>
    public enum UserType
    {
        Tenderer
    }
}
