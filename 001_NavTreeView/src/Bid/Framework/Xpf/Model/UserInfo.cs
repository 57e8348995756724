namespace Bid.Framework.Xpf.Model
{
    /// <summary>
    /// The signed-in user (AppClient.User). A new instance is not signed in.
    /// </summary>
    public class UserInfo
    {
        public bool IsLogined { get; internal set; }

        public string Name { get; internal set; }

        public string EnterpriseName { get; internal set; }

        /// <summary>
        /// Distinguished name of the user's certificate.
        /// </summary>
        public string Dn { get; internal set; }
    }
}
