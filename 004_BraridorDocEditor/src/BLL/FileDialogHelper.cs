/*
 * Shows Windows Forms open and save dialogs and turns the user's choice into a path or a sentinel
 * value. NewFile asks for a downloaded source file, then for a destination, and copies the first
 * to the second. NewNonTemplateFile only asks for a destination. Both public dialog helpers create
 * a dialog, pass it to GetFilePath to be set up and shown, and dispose of it when the call
 * returns.
 */
using System.IO;
using System.Windows.Forms;
using Bid.Framework.Xpf;

namespace Braridor.Doc.Editor.BLL
{
    public static class FileDialogHelper
    {
        /// <summary>
        /// 新招标
        /// </summary>
        public static string NewFile()
        {
            // Cancelling either dialog makes GetFilePath return an empty string. These checks turn
            // that into a null return without touching the disk.
            string templateFile = OpenFileFromDialog("All files (*.*)|*.*|bid files (*.bid)|*.bid", "请选择下载的招标文件");
            if (!string.IsNullOrWhiteSpace(templateFile))
            {
                var fileName = SaveFileFromDialog("All files (*.*)|*.*|bid files (*.bid)|*.bid");
                if (!string.IsNullOrEmpty(fileName))
                {
                    try
                    {
                        // File.Copy without an overwrite flag throws when the destination already
                        // exists. That failure, or any other copy failure, is caught: a message is
                        // shown and the method returns null.
                        File.Copy(templateFile, fileName);
                        return fileName;
                    }
                    catch
                    {
                        AppClient.ShowMsg("生成范本投标文件失败");
                    }
                }
            }
            return null;
        }

        public static string NewNonTemplateFile()
        {
            // Turns the empty string that a cancelled dialog produces into null, so callers only
            // need to test for null.
            var fileName = SaveFileFromDialog("All files (*.*)|*.*|bid files (*.bid)|*.bid");
            if (!string.IsNullOrEmpty(fileName))
            {
                return fileName;
            }
            return null;
        }

        public static string OpenFileFromDialog(string strFilter, string title = "", string filename = null)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
                return GetFilePath(dialog, strFilter, title, filename);
        }

        public static string SaveFileFromDialog(string strFilter, string title = "", string filename = null)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
                return GetFilePath(dialog, strFilter, title, filename);
        }

        private static string GetFilePath(FileDialog fileDialog, string strFilter, string title, string filename = null)
        {
            if (!string.IsNullOrWhiteSpace(title))
            {
                fileDialog.Title = title;
            }
            fileDialog.Filter = strFilter;
            if (filename != null)
                fileDialog.FileName = filename;
            // FilterIndex is 1-based, so with the filter strings used above, index 2 preselects
            // the "*.bid" entry instead of "All files".
            fileDialog.FilterIndex = 2;
            fileDialog.RestoreDirectory = true;

            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                return fileDialog.FileName;
            }
            return string.Empty;
        }
    }
}
