/*
 * Test window that saves the editor's FlowDocument to a fixed folder and loads it back from the
 * same folder, plus a zip test. The zip test lists the entries of a chosen archive, writes the
 * text "ces" to entry abc/sss.text, and saves it.
 */
using Microsoft.Win32;
using Braridor.Doc.BidDocument.Controls;
using Braridor.Doc.FileOperate;
using System.Collections.Generic;
using System.Windows;

namespace Braridor.Doc.Editor
{
    /// <summary>
    /// TestWindow1.xaml 的交互逻辑
    /// </summary>
    public partial class TestWindow1 : Window
    {
        /// <summary>
        /// One loader is kept for the window; LoadImageBackGround is called after LoadFromDic on
        /// this same instance.
        /// </summary>
        private DocumetnLoadHelper Helper = null;
        public TestWindow1()
        {
            InitializeComponent();
            this.Helper = new DocumetnLoadHelper();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            DocumentSaveHelper helper = new DocumentSaveHelper();
            // Same folder that btnLoad_Click reads, so a load returns what was last saved.
            helper.SaveDocumentToFile(this.main.Document, @"C:\flowdocumentTest");
        }

        private void btnLoad_Click(object sender, RoutedEventArgs e)
        {
            this.main.Document = this.Helper.LoadFromDic(@"C:\flowdocumentTest");
            this.Helper.LoadImageBackGround();
        }

        private void Window_Closed(object sender, System.EventArgs e)
        {
        }

        private void btnTest_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "压缩文件|*.zip";
            var result = dialog.ShowDialog();
            if (result != null && result.Value)
            {
                string path = dialog.FileName;
                ZipFileHelper helper = new ZipFileHelper(path);
                ICollection<string> col= helper.GetAllFileName();
                // Written in the helper first; Save on the next line persists it to the archive.
                helper.SaveStringToFile("abc/sss.text", "ces");
                helper.Save();
            }
        }
    }
}
