using System.Windows;
using Bid.Framework.Xpf.Model;

namespace Bid.Framework.Xpf
{
    /// <summary>
    /// Signs the user in and out; AppClient.User holds the result.
    /// </summary>
    public static class LoginHelper
    {
        /// <summary>
        /// Shows the login dialog modally over the main window.
        /// </summary>
        public static void Login()
        {
            var dialog = new LoginDialog();
            Window owner = Application.Current == null ? null : Application.Current.MainWindow;
            if (owner != null && owner.IsVisible)
                dialog.Owner = owner;
            dialog.ShowDialog();
        }

        public static void Logout()
        {
            AppClient.User = new UserInfo();
        }
    }
}
