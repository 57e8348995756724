/*
 * Hosts the editor for one package file: OpenFile asks DocumentHelper for the package's data type,
 * builds a ZBIDFileContent for the two ZBID types or a TBIDFileContent for the two TBID types, and
 * makes it the only child of the Jsubiao panel. The hosted editor's new-file, open-file and
 * open-package requests are passed on through this control's own NewFileClicked, OpenFileClicked
 * and OpenPakcage members, so callers subscribe once here whichever editor is showing. A path of
 * any other type leaves the current child in place.
 */
using Braridor.Doc.Helper;
using Braridor.Doc.Model;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Braridor.Doc.Editor
{
    /// <summary>
    /// 文件编辑视图组件
    /// </summary>
    public partial class FileEditContent
    {
        public event Controls.CommonFileContent.btnClickedHandler NewFileClicked;
        public event Controls.CommonFileContent.btnClickedHandler OpenFileClicked;
        /// <summary>
        /// Assigned by the caller rather than subscribed to; while it is null, an open-package
        /// request from the hosted editor does nothing.
        /// </summary>
        public Action<string> OpenPakcage;
        public FileEditContent()
        {
            InitializeComponent();
        }

        #region

        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="packagePath"></param>
        public void OpenFile(string packagePath)
        {
            PakcageDataType type = DocumentHelper.GetPakcageDataType(packagePath);
            if (type == PakcageDataType.ZBIDFile || type == PakcageDataType.ZBIDProductionControlFile)
            {
                ZBIDFileContent content = new ZBIDFileContent();
                content.NewFileClicked += () =>
                {
                    if (NewFileClicked != null)
                        NewFileClicked();
                };
                content.OpenFileClicked += () =>
                {
                    if (OpenFileClicked != null)
                        OpenFileClicked();
                };
                content.OpenPackage = (path) =>
                {
                    if (OpenPakcage != null)
                        OpenPakcage(path);
                };
                // The new editor loads the file before the panel is cleared, so if loading throws,
                // the editor already shown is kept.
                content.OpenFile(packagePath);
                Jsubiao.Children.Clear();
                Jsubiao.Children.Add(content);
            }
            if (type == PakcageDataType.TBIDFile || type == PakcageDataType.TBIDProductionControlFile)
            {
                TBIDFileContent content = new TBIDFileContent();
                content.NewFileClicked += () =>
                {
                    if (NewFileClicked != null)
                        NewFileClicked();
                };
                content.OpenFileClicked += () =>
                {
                    if (OpenFileClicked != null)
                        OpenFileClicked();
                };
                content.OpenPackage = (path) =>
                {
                    if (OpenPakcage != null)
                        OpenPakcage(path);
                };
                content.OpenFile(packagePath);
                Jsubiao.Children.Clear();
                Jsubiao.Children.Add(content);
            }
        }

        #endregion

        private void NewFile_Click(object sender, RoutedEventArgs e)
        {
            if (NewFileClicked != null)
                NewFileClicked();
        }

        private void FileOpen_Click(object sender, RoutedEventArgs e)
        {
            if (OpenFileClicked != null)
                OpenFileClicked();
        }
    }
}
