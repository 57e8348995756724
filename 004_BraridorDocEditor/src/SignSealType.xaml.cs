/*
 * Shows each seal image returned by SignFiles.GetImages as a 150×150 button in WrapPanel1.
 * GetImages also fills certSubject through its ref argument. Each button's Tag holds its index
 * into key.Images.
 */
using Braridor.Doc.SignSeal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Braridor.Doc.Editor
{
    /// <summary>
    /// SignSealType.xaml 的交互逻辑
    /// </summary>
    public partial class SignSealType : Window
    {
        private string certSubject = "";
        /// <summary>
        /// Replaced in InitImage, so this first instance is discarded.
        /// </summary>
        private Key key = new Key();

        public SignSealType()
        {
            InitializeComponent();
            InitImage();
        }

        private void InitImage()
        {
            SignFiles signFiles = new SignFiles();
            key = signFiles.GetImages(ref certSubject);
            for (int i = 0; i < key.Images.Count; i++)
            {
                string image = key.Images[i].Image;
                Button btnImage = new Button();
                // The index lets a click handler look up the matching key.Images entry.
                btnImage.Tag = i;
                btnImage.Background = Brushes.Transparent;
                btnImage.Margin = new Thickness(10, 10, 0, 0);
                Image img = new Image();
                img.Source = SignSealHelper.GetSeal(image, true);
                img.Width = 150;
                img.Height = 150;
                btnImage.Content = img;
                btnImage.Click += button_Click;
                WrapPanel1.Children.Add(btnImage);
            }
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {

        }

        public void DragWindow(object sender, System.Windows.Input.MouseButtonEventArgs args) { this.DragMove(); }
        public void CloseWindow(object sender, RoutedEventArgs args) { this.Close(); }
    }
}
