/*
 * Writes a flow document into a folder: each picture becomes a PNG named img0.png, img1.png and so
 * on in the Images subfolder, then the XAML that refers to them goes into document.xaml.
 */
using System.IO;
using System.Windows.Documents;

namespace Braridor.Doc.BidDocument.Controls
{
    /// <summary>
    /// 将流文档保存到文件夹：document.xaml 及 Images 下的图片
    /// </summary>
    public class DocumentSaveHelper
    {
        public const string DocumentFile = "document.xaml";
        public const string ImageFolder = "Images";

        public void SaveDocumentToFile(FlowDocument doc, string folder)
        {
            string imageFolder = Path.Combine(folder, ImageFolder);
            Directory.CreateDirectory(imageFolder);
            // Earlier pictures are deleted first so that none from a previous save stay behind.
            foreach (var old in Directory.GetFiles(imageFolder))
                File.Delete(old);
            string xaml = FlowDocumentXaml.Save(doc, i => "img" + i + ".png",
                (name, bytes) => File.WriteAllBytes(Path.Combine(imageFolder, name), bytes));
            File.WriteAllText(Path.Combine(folder, DocumentFile), xaml);
        }
    }
}
