/*
 * Carries the outcome of clearing seals: the key's certificate subject, whether any seal was
 * removed, and whether no seals remain.
 */
namespace Braridor.Doc.SignSeal
{
    /// <summary>
    /// 清除签章的结果。
    /// </summary>
    public class ReturnValues
    {
        public string CertSubject { get; internal set; }

        /// <summary>
        /// 清除后包中已没有签章。
        /// </summary>
        public bool IsNone { get; internal set; }

        public bool IsSuccess { get; internal set; }
    }
}
