/*
 * Startup window whose title and hint text come from two appSettings keys; a missing key leaves
 * the text null.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Braridor.Doc.Editor
{
    /// <summary>
    /// StartWindow.xaml 的交互逻辑
    /// </summary>
    public partial class StartWindow : Window
    {
        public StartWindow()
        {
            InitializeComponent();

            TextTitle.Text = System.Configuration.ConfigurationManager.AppSettings["启动窗体标题"];
            TextSummery.Text = System.Configuration.ConfigurationManager.AppSettings["启动窗体提示"];
        }

        private BitmapImage GetImageASource(string imageFileName)
        {
            // Builds an absolute path under ImagesA in the application base folder, for example
            // "logo.png" becomes BaseDirectory + "ImagesA\logo.png".
            string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"ImagesA\" + imageFileName);
            return new BitmapImage(new Uri(filePath, UriKind.Absolute));
        }
    }
}
