/*
 * Dialog that collects the save path for a new bid file and whether to import tbf bills. Browse
 * stores the chosen path in TbFilePath and shows it. OK requires a non-blank path before setting
 * DialogResult to true, and cancel just closes. The checkbox is hidden only when the "是否tbf清单"
 * setting equals "0"; any other value, including a missing one, shows it.
 */
using Bid.Framework.Xpf;
using System.Configuration;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Braridor.Doc.Editor
{
    /// <summary>
    /// TemplateSelFileWin.xaml 的交互逻辑
    /// </summary>
    public partial class TemplateSelFileWin : Window
    {
        /// <summary>
        /// 新建投标文件的路径
        /// </summary>
        public string TbFilePath { get; private set; }
        /// <summary>
        /// Set from the checkbox whenever OK is clicked, even if no save path is set yet, and read
        /// by the caller after the dialog closes.
        /// </summary>
        public bool IsImportTbf = false;
        public TemplateSelFileWin()
        {
            InitializeComponent();
            // Starting unchecked keeps IsChecked non-null, so reading .Value on OK does not throw.
            Checkbills.IsChecked = false;
            if (ConfigurationManager.AppSettings["是否tbf清单"] == "0")
            {
                Checkbills.Visibility = Visibility.Hidden;
            }
        }

        public void DragWindow(object sender, MouseButtonEventArgs args) { this.DragMove(); }
        public void CloseWindow(object sender, RoutedEventArgs args) { this.Close(); }

        private void button4_Click(object sender, RoutedEventArgs e)
        {
            string path = BLL.FileDialogHelper.SaveFileFromDialog("All files (*.*)|*.*|bid files (*.bid)|*.bid",
                                                                "新建投标文件", null);
            // A blank result keeps any previously chosen path.
            if (!string.IsNullOrWhiteSpace(path))
            {
                labelDestFile.Text = path;
                this.TbFilePath = path;
            }
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // Stored before the path check, so a refused OK still updates IsImportTbf.
            IsImportTbf = Checkbills.IsChecked.Value;
            if (string.IsNullOrWhiteSpace(this.TbFilePath))
            {
                AppClient.ShowMsg("请设置新建投标标文件位置");

                return;
            }
            this.DialogResult = true;
            this.Close();
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
