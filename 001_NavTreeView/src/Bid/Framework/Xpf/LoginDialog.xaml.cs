// Stand-in for the sign-in of the maker's server, which is not rebuilt: the dialog takes the
// user's name, the enterprise and the certificate's DN as typed, checks nothing against a
// server, and signs that user in.
using System.Windows;
using Bid.Framework.Xpf.Model;

namespace Bid.Framework.Xpf
{
    /// <summary>
    /// Login dialog; OK signs the user in (AppClient.User), Cancel leaves the user signed out.
    /// </summary>
    public partial class LoginDialog : Window
    {
        public LoginDialog()
        {
            InitializeComponent();
            txtName.Focus();
        }

        private void Login_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtName.Text) || string.IsNullOrWhiteSpace(txtEnterprise.Text))
            {
                AppClient.ShowMsg(this, "请输入用户名和企业名称！");
                return;
            }
            AppClient.User = new UserInfo
            {
                IsLogined = true,
                Name = txtName.Text.Trim(),
                EnterpriseName = txtEnterprise.Text.Trim(),
                Dn = txtDn.Text.Trim()
            };
            DialogResult = true;
        }
    }
}
