/*
 * Lists the attachments stored under the package's OtherFiles/ folder and opens a chosen one with
 * the program the system links to its extension. The constructor reads the entry names once. Each
 * open reopens the package from the kept path, extracts the entry to a temporary file and starts
 * that file.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using Bid.Framework.Xpf;
using Bid.Library;
using Braridor.Doc.FileOperate;

namespace Braridor.Doc.Editor.FileInfo
{
    /// <summary>
    /// 列出投标文件中 OtherFiles/ 下的附件，可打开查看
    /// </summary>
    public partial class OtherFiles : Bid.Controls.Xpf.BidDXWindow
    {
        private const string Folder = "OtherFiles/";
        private string packagePath;

        public OtherFiles(string packagePath)
        {
            InitializeComponent();
            this.packagePath = packagePath;
            using (var z = new ZipFileHelper(packagePath))
            {
                // Keeps entries below the folder but drops the folder entry itself, whose name
                // equals the prefix. Shown names lose the prefix, so "OtherFiles/a.pdf" appears as
                // "a.pdf" and is rebuilt as Folder + name on open.
                lstFiles.ItemsSource = z.GetAllFileName()
                    .Where(n => n.StartsWith(Folder) && n.Length > Folder.Length)
                    .Select(n => n.Substring(Folder.Length)).ToList();
            }
        }

        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            var name = lstFiles.SelectedItem as string;
            if (name == null)
            {
                AppClient.ShowMsg(this, "请选择一个附件！");
                return;
            }
            var target = CacheHelper.GetTempFilePath() + Path.GetExtension(name);
            using (var z = new ZipFileHelper(packagePath))
            {
                z.ExtractFileToFile(Folder + name, target);
            }
            Process.Start(target);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
