/*
 * Help window that shows Help2.xps from the application folder in a DocumentViewer and has a
 * download button that calls MainEntry.HelpDownload.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Xps.Packaging;
using System.IO;
using System.IO.Packaging;

namespace Braridor.Doc.Editor
{
    public partial class Bidders : Window
    {
        public Bidders()
        {
            //初始化
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            string helpfile = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help2.xps");
            // The file is opened read-only. If it is missing, opening it throws from inside the
            // Loaded handler.
            XpsDocument helpv = new XpsDocument(helpfile, System.IO.FileAccess.Read, CompressionOption.NotCompressed);
            FixedDocumentSequence doc = helpv.GetFixedDocumentSequence();
            documentViewer1.Document = doc;
            // The viewer loads pages on demand, so the package is closed only with the window.
            Closed += (s, a) => helpv.Close();
        }

        private void download_Click(object sender, RoutedEventArgs e)
        {
            MainEntry.HelpDownload();
        }
    }
}
