/*
 * Loads SystemFile.xml from the application data folder once, in the static constructor, and keeps
 * it for two modal viewers: a help window and a window listing the 法律法规 entries. Both show methods
 * open nothing when that file was absent. Both resolve relative 文件路径 values against the program's
 * base directory before handing them to their window.
 */
using Bid.Framework.Xpf;
using Bid.Library;
using System;
using System.Windows;

namespace Braridor.Doc.Editor
{
    public class HelpAndFileWndHelper
    {
        static 系统文件 _ConfigFile;

        static HelpAndFileWndHelper()
        {
            var appFolder = ClientConfiguration.AppFolder_Data;
            var configPath = System.IO.Path.Combine(appFolder, "SystemFile.xml");
            if (System.IO.File.Exists(configPath))
            {
                _ConfigFile = SerializeHelper.DeserializeFromFile<系统文件>(configPath);
            }
        }

        public static void ShowHelpWnd(Window Owner)
        {
            if (_ConfigFile != null)
            {
                var helpFilePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _ConfigFile.系统帮助.文件信息.文件路径);
                var wnd = new SystemHelpWnd(helpFilePath);
                wnd.Owner = Owner;
                wnd.ShowDialog();
            }
        }

        public static void ShowFilesWnd(Window Owner)
        {
            if (_ConfigFile != null)
            {
                // This rewrites the shared list in place. On later calls each path is already
                // rooted, so Path.Combine returns it unchanged.
                _ConfigFile.法律法规.ForEach(item => {
                    item.文件路径 = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, item.文件路径);
                });
                var wnd = new LawDocumentWnd(_ConfigFile.法律法规);
                wnd.Owner = Owner;
                wnd.ShowDialog();
            }
        }
    }
}
