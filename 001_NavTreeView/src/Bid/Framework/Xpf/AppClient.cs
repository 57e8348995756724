using System.Windows;
using Bid.Framework.Xpf.DX.Controls;
using Bid.Framework.Xpf.Model;
using Bid.Framework.Xpf.Services;

namespace Bid.Framework.Xpf
{
    /// <summary>
    /// Application-wide services: message boxes, the signed-in user, the main content area that
    /// shows pages, and the skin.
    /// </summary>
    public static class AppClient
    {
        private const string DefaultCaption = "提示";
        private static UserInfo user = new UserInfo();

        /// <summary>
        /// The signed-in user; set by LoginDialog, cleared by LoginHelper.Logout.
        /// </summary>
        public static UserInfo User
        {
            get { return user; }
            internal set { user = value ?? new UserInfo(); }
        }

        /// <summary>
        /// The main content area; the program's start registers it.
        /// </summary>
        public static IMainContent MainContent { get; set; }

        public static void EnsureInstallAppSkin()
        {
            AppSkin.Install();
        }

        public static MessageBoxResult ShowMsg(string msg, string caption = DefaultCaption, MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.None)
        {
            return ShowMsg(null, msg, caption, button, image);
        }

        /// <summary>
        /// A modal message box over owner (over the active window when owner is null).
        /// </summary>
        public static MessageBoxResult ShowMsg(Window owner, string msg, string caption = DefaultCaption, MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.None)
        {
            if (owner == null)
                return MessageBox.Show(msg, caption, button, image);
            return MessageBox.Show(owner, msg, caption, button, image);
        }

        /// <summary>
        /// A question with Yes and No when yesNo is true, else a message with OK.
        /// </summary>
        public static MessageBoxResult ShowMsg(string msg, string caption, bool yesNo)
        {
            return ShowMsg(null, msg, caption, yesNo);
        }

        public static MessageBoxResult ShowMsg(Window owner, string msg, string caption, bool yesNo)
        {
            if (yesNo)
                return ShowMsg(owner, msg, caption, MessageBoxButton.YesNo, MessageBoxImage.Question);
            return ShowMsg(owner, msg, caption, MessageBoxButton.OK);
        }
    }
}
