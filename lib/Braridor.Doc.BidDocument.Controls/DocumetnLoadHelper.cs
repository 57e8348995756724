/*
 * Reads a folder written by DocumentSaveHelper in two steps. LoadFromDic parses document.xaml and
 * remembers the folder and document. LoadImageBackGround then fills the pictures in from the
 * Images subfolder, so it must be called after LoadFromDic.
 */
using System;
using System.IO;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Threading;

namespace Braridor.Doc.BidDocument.Controls
{
    /// <summary>
    /// 从文件夹加载 DocumentSaveHelper 保存的流文档
    /// </summary>
    public class DocumetnLoadHelper
    {
        private FlowDocument document;
        private string folder;

        public FlowDocument LoadFromDic(string folder)
        {
            this.folder = folder;
            string xaml = File.ReadAllText(Path.Combine(folder, DocumentSaveHelper.DocumentFile));
            this.document = (FlowDocument)XamlReader.Parse(xaml);
            return this.document;
        }

        /// <summary>
        /// 后台加载文档中的图片（文档先显示，图片随后加载）
        /// </summary>
        public void LoadImageBackGround()
        {
            var doc = this.document;
            string imageFolder = Path.Combine(this.folder, DocumentSaveHelper.ImageFolder);
            if (doc == null) return;
            // The load is queued at Background priority on the document's dispatcher so the
            // document can be shown first; a picture whose file is missing gets a null stream and
            // stays empty.
            doc.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                FlowDocumentXaml.LoadImages(doc, name =>
                {
                    string file = Path.Combine(imageFolder, name);
                    return File.Exists(file) ? File.OpenRead(file) : null;
                })));
        }
    }
}
