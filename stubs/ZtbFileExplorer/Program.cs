// Stand-in for the maker's bill viewer (ZtbFileExplorer.exe), which shows a .CJZ bill file. The bill
// format is not rebuilt: this plain window shows the name and size of the file given on the command
// line and, when the file is a zip archive, the names of its entries.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;

namespace ZtbFileExplorer
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            string path = args.Length > 0 ? args[0] : null;
            if (path == null || !File.Exists(path))
            {
                MessageBox.Show("文件不存在：" + path, "ZtbFileExplorer");
                return;
            }
            var text = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };
            text.Lines = new[] { Path.GetFileName(path), new FileInfo(path).Length + " 字节", "" }.Concat(ZipEntries(path)).ToArray();
            Application.Run(new Form { Text = path, Width = 600, Height = 400, Controls = { text } });
        }

        private static string[] ZipEntries(string path)
        {
            try
            {
                using (var zip = new ZipArchive(File.OpenRead(path), ZipArchiveMode.Read))
                    return zip.Entries.Select(entry => entry.FullName).ToArray();
            }
            catch (InvalidDataException)
            {
                return new string[0];
            }
        }
    }
}
