using System;
using System.Windows;

namespace Bid.Framework.Xpf
{
    /// <summary>
    /// Shows the signed-in user's account (AppClient.User).
    /// </summary>
    public partial class UserAccountDialog : Window
    {
        private static UserAccountDialog current;

        /// <summary>
        /// The account dialog; a closed one is replaced by a new one.
        /// </summary>
        public static UserAccountDialog Current
        {
            get
            {
                if (current == null)
                    current = new UserAccountDialog();
                return current;
            }
        }

        public UserAccountDialog()
        {
            InitializeComponent();
            Window owner = Application.Current == null ? null : Application.Current.MainWindow;
            if (owner != null && owner != this && owner.IsVisible)
                Owner = owner;
            DataContext = AppClient.User;
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            if (current == this)
                current = null;
        }
    }
}
