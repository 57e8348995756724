/*
 * Code-behind for a borderless dialog window. Clicking image1 closes it, and pressing the mouse on
 * the element wired to DragWindow moves it.
 */
using Bid.Library.CFCA;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Braridor.Doc.Editor.FileTools
{
    /// <summary>
    /// ValidateSignSealXmlFile.xaml 的交互逻辑
    /// </summary>
    public partial class ValidateSignSealXmlFile : Window
    {

        public ValidateSignSealXmlFile()
        {
            InitializeComponent();
        }

        private void image1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }
        private void DragWindow(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws if the left button is already released, so the empty catch drops
                // that error instead of crashing.
                this.DragMove();
            }
            catch { }
        }
    }
}
