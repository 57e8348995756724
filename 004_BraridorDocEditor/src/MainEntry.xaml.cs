/*
 * Runs the main page of the bid document client: it opens tender packages for editing and sealed
 * or extracted packages for viewing, and hosts the toolbar actions on them. currentPath names the
 * package in the edit tab and filesPath the one in the view tab; handlers open one of them through
 * ZipFileHelper to read or write named entries. OpenFile sends mode-1 common files to gdCommonFile
 * and others to bidEditor, while ViewFile shows a .bid in bidViewEditor or extracts a stored PDF
 * into pdfAx. Saving writes the package and then a Tenderer_Project.xml summary; sealing,
 * encryption, bill transfer, template updates and a recent-files list build on these.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using Braridor.Doc.Editor.Model;
using Braridor.Doc.Editor.BLL;
using Braridor.Doc.Editor.FileTools;
using Braridor.Doc.DataService;
using Braridor.Doc.DataService.LockServiceReference;
using Braridor.Doc.Helper;
using Braridor.Doc.FileOperate;
using Braridor.Doc.Base;
using Braridor.Doc.BidDocument.Controls;
using System.ComponentModel;
using System.Windows.Input;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Windows.Xps.Packaging;
using System.Xml.Linq;
using System.Windows.Documents;
using System.Threading;
using Microsoft.Win32;
using Bid.Library;
using Bid.Framework.Xpf;
using Bid.Framework.Xpf.Core;
using System.Diagnostics;
using Braridor.Doc.Editor.FileInfo;
using Braridor.Doc.BidDocument.Controls.PackageSaver;
using Braridor.Doc.SignSeal;
using Braridor.Doc.BidDocument.Controls.Control;
using Braridor.Doc.BidDocument.Controls.LogicModel;
using System.Windows.Controls.Primitives;
using Braridor.Doc.Model;
using System.Windows.Data;
using System.Windows.Threading;
using BidLibrary = Bid.Library;
using Braridor.Doc.Editor.Controls;
using AxXSPDFComSDKEpUDLib;
using Bid.BqFileExt;
using Bid.BqFileExt.Model;
namespace Braridor.Doc.Editor
{
    /// <summary>
    /// Interaction logic for MainEntry.xaml
    /// </summary>
    public partial class MainEntry : UserControlBase, ILauncherContent
    {
        /// <summary>
        /// Set once InitPdfAxControl has configured pdfAx and subscribed its events, so later PDF
        /// views skip the setup and do not attach the handlers a second time.
        /// </summary>
        private bool pdfAxIsInitialized = false;
        /// <summary>
        /// Last constructed instance, assigned in the constructor so code without a reference to
        /// the page can still reach it.
        /// </summary>
        public static MainEntry sMainWindow;
        /// <summary>
        /// Path of the package shown in the view tab; tabControl_SelectionChanged puts it in
        /// lblPath when tab 2 is selected.
        /// </summary>
        private string fileViewPath;
        private bool isCanConnectServer;
        /// <summary>
        /// Package open for editing. Empty means nothing is being edited; most edit-tab handlers
        /// check it first, and sealing or closing the editor clears it again.
        /// </summary>
        private string currentPath;
        /// <summary>
        /// Package open in the view tab. The export, seal, bill and hidden-evaluation handlers of
        /// the viewer read and write this file, not currentPath.
        /// </summary>
        private string filesPath;
        /// <summary>
        /// Name of the zip entry the PDF now in pdfAx was extracted from; SavePdfToZip writes the
        /// signed PDF back under this name.
        /// </summary>
        private string viewPdfEntryName;
        /// <summary>
        /// Check-result text currently highlighted in the editor together with its previous
        /// background, so the highlight can be undone before another is set or the list is closed.
        /// </summary>
        private TextElementInfo CurrentCheckItem;
        /// <summary>
        /// Upper bound on the entries kept in the recent-files XML by SaveNameToRecentlyXml.
        /// </summary>
        private const int MAXRECENTLYFILELENGTH = 10;
        /// <summary>
        /// Recent-files list in the application data folder: a Files root with one File element per
        /// package, bound to the page through the RecentlyFiles XmlDataProvider resource.
        /// </summary>
        private static readonly string RecentlyFile = Path.Combine(ClientConfiguration.AppFolder_Data, "RecentlyFiles.xml");
        //签章类型
        private SealType sType = SealType.None;
        //用户类型
        private UserType uType = UserType.Tenderer;
        System.Windows.Forms.Timer tm = new System.Windows.Forms.Timer();
        private string strSN = "";
        string xml = "";
        private string currentFileContentTip = string.Empty;
        public MainEntry()
        {
            // The static reference is set before InitializeComponent so it is available while the
            // page is being built. The three gdCommonFile events reuse the toolbar handlers with
            // null sender and arguments, so common-file actions take the same path as the toolbar
            // buttons.
            sMainWindow = this;
            this.InitializeComponent();
            AppClient.EnsureInstallAppSkin();

            // Both editors stay hidden until a package is opened into one of them.
            bidViewEditor.Visibility = Visibility.Hidden;
            bidEditor.Visibility = Visibility.Hidden;
            toolBar1.Loaded += new RoutedEventHandler(toolBar1_Loaded);
            // Both toolbars share the same template adjustment in toolBar1_Loaded.
            toolbar2.Loaded += toolBar1_Loaded;
            FileTool.MainEntry = this;
            gdCommonFile.CreateTbidClicked += () =>
            {
                BtnCreateTBidFile_Click(null, null);
            };
            gdCommonFile.OpenFileClicked += () =>
            {
                FileOpen_Click(null, null);
            };
            gdCommonFile.NewFileClicked += () =>
            {
                NewFile_Click(null, (MouseButtonEventArgs)null);
            };
            // Deferred to Loaded so the tab control and viewers exist before a file handed in at
            // startup is opened.
            this.Loaded += (o, e) => OpenExternalFile();
        }

        /// <summary>
        /// 打开主窗体时打开外面执行进去时，传递过来的文件
        /// </summary>
        private void OpenExternalFile()
        {
            // The launcher hands startup arguments through AppDomain data under AppEntryOptions;
            // only the first path is used, and a path to a missing file is ignored.
            var filePaths = AppDomain.CurrentDomain.GetData("AppEntryOptions") as string[];
            if (filePaths != null && filePaths.Count() > 0)
            {
                string filePath = filePaths[0];
                if (File.Exists(filePath))
                {
                    //未签章的投标文件直接编辑，其它文件查看
                    EnumFileType PackageType = DocumentHelper.GetPackageFileType(filePath);
                    // Only an unsealed tenderer package opens for editing; any other type, or a
                    // sealed tenderer package, opens read-only in the view tab (index 2).
                    if (PackageType == EnumFileType.TendererFile && !PackageUtil.CheckSignSeal(filePath))
                    {
                        OpenFile(filePath);
                    }
                    else
                    {
                        this.ViewFile(filePath);
                        tabControl.SelectedIndex = 2;
                    }
                }
            }
        }

        /// <summary>
        /// Runs on load for toolBar1 and toolbar2. The named parts are looked up in the applied
        /// ToolBar template; when a template lacks one, FindName returns null and that step is
        /// skipped.
        /// </summary>
        private void toolBar1_Loaded(object sender, RoutedEventArgs e)
        {
            var toolBar = sender as ToolBar;
            var overflowGrid = toolBar.Template.FindName("OverflowGrid", toolBar) as FrameworkElement;
            if (overflowGrid != null)
            {
                //去除右侧展开按钮
                overflowGrid.Visibility = Visibility.Collapsed;
            }
            var mainPanelBorder = toolBar.Template.FindName("MainPanelBorder", toolBar) as FrameworkElement;
            if (mainPanelBorder != null)
            {
                //去除按钮间距
                mainPanelBorder.Margin = new Thickness(0);
            }
        }

        #region 工具栏 子菜单操作

        /// <summary>
        /// 获取当前范本不能编制的章节
        /// </summary>
        /// <returns></returns>
        public bool GetLockService()
        {
            try
            {
                // Asks the lock service for the rule set and stores it in
                // Application.Current.Properties under rules for other code to read. A null rule
                // set returns false with the property cleared; an exception returns false and
                // leaves the previous value in place.
                BraridorServiceClient clentl = new BraridorServiceClient();

                LockRule locks = clentl.GetLockRule();

                Application.Current.Properties["rules"] = locks;
                if (locks == null)
                {
                    Application.Current.Properties["rules"] = null;
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <returns></returns>
        public bool Init(string SN)
        {
            try
            {
                // Reads the data XML for the given SN and publishes it under DataXml before
                // checking it, so an empty document is stored even though false is returned. Any
                // exception also returns false.
                Braridor.Doc.DataImport.DataAccess dataAccess = new Braridor.Doc.DataImport.DataAccess(SN);

                XmlDocument xml = dataAccess.ReadDataXml();
                Application.Current.Properties["DataXml"] = xml;
                if (xml.InnerXml == "")
                {
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        //显示投标文件
        public void LoadEditImages(string fileName)
        {
            // BorderEditduan.Tag holds the seal spans of the edit view; null means none are
            // loaded. Every span whose FileName equals the argument reloads its images with the
            // current seal type and user type.
            List<SignSealSpan> spanList = (List<SignSealSpan>)BorderEditduan.Tag;
            if (spanList == null)
            {
                return;
            }
            foreach (SignSealSpan span in spanList)
            {
                if (span.FileName == fileName)
                {
                    span.LoadImages(sType, uType);
                }
            }
        }

        //显示查看文件
        public void LoadViewImages(string fileName)
        {
            // Same as LoadEditImages, but over the spans kept in BorderViewduan.Tag for the view
            // tab.
            List<SignSealSpan> spanList = (List<SignSealSpan>)BorderViewduan.Tag;
            if (spanList == null)
            {
                return;
            }
            foreach (SignSealSpan span in spanList)
            {
                if (span.FileName == fileName)
                {
                    span.LoadImages(sType, uType);
                }
            }
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            // Creates a new non-template package; the dialog picks a new path, and an existing
            // file is refused rather than overwritten.
            var editPackagePath = FileDialogHelper.NewNonTemplateFile();
            if (string.IsNullOrWhiteSpace(editPackagePath)) return;
            if (File.Exists(editPackagePath))
            {
                AppClient.ShowMsg(Window.GetWindow(this), "文件已经存在，请重新选择！", "提示", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;

            }

            using (ZipFileHelper fileHelper = new ZipFileHelper(editPackagePath))
            {

                // Tree.xml lists three folders under /Files, each added both as a File element and
                // as a folder in the zip, in the same order; the tree is saved last, after all
                // folders exist.
                string xmlStr = NonTemplateControl.CreateXmlFile();
                xmlStr = XmlHelper.Insert(xmlStr, "/Files", "File", "Name", "招标文件");
                fileHelper.CreatePathtoZipFile("招标文件");

                xmlStr = XmlHelper.Insert(xmlStr, "/Files", "File", "Name", "清单文件");
                fileHelper.CreatePathtoZipFile("清单文件");

                xmlStr = XmlHelper.Insert(xmlStr, "/Files", "File", "Name", "其它文件");
                fileHelper.CreatePathtoZipFile("其它文件");

                fileHelper.SaveStringToFile("Tree.xml", xmlStr);
            }

        }

        private void Open_Click(object sender, RoutedEventArgs e)
        {
            string fileName = FileDialogHelper.OpenFileFromDialog("All files (*.*)|*.*|bid files (*.bid)|*.bid", "打开文件", null);
            if (!String.IsNullOrWhiteSpace(fileName))
            {
            }
        }

        //查看投标书
        private void FileView_Click(object sender, RoutedEventArgs e)
        {
            // The tab switch is queued at Render priority so it happens after BidFileViewOpen has
            // loaded the package.
            string fileName = FileDialogHelper.OpenFileFromDialog("All files (*.*)|*.*|bid files (*.bid)|*.bid", "打开文件", null);
            if (!String.IsNullOrWhiteSpace(fileName))
            {
                BidFileViewOpen(fileName);
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render,
                    new Action(() =>
                    {
                        this.tabControl.SelectedIndex = 2;
                    }));
            }
        }
        //查看投标书
        private void BidFileViewOpen(string filePath)
        {

            // Shows the .bid in the read-only editor and remembers its path for the view-tab
            // label; OpenBidFileView and OpenViewer also set filesPath around this call.
            this.bidViewEditor.Visibility = Visibility.Visible;
            this.bidViewEditor.OpenPackage(filePath);
            fileViewPath = filePath;

        }
        private void FileTools_Click(object sender, RoutedEventArgs e)
        {
            // Tab 3 hosts the file tools; the switch is queued like the other tab changes.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render,
                    new Action(() =>
                    {
                        this.tabControl.SelectedIndex = 3;
                    }));
        }

        //检查投标文件
        private void CheckEncryption_Click(object sender, RoutedEventArgs e)
        {
            // Needs an open edit package that passes Verify, including the 200 MB size limit, and
            // a logged-in user; the login dialog is offered once and the step is dropped if the
            // user still is not logged in.
            if (!string.IsNullOrWhiteSpace(this.CurrentPath))
            {
                if (!Verify(true))
                    return;
                if (!AppClient.User.IsLogined)
                    LoginHelper.Login();
                if (AppClient.User.IsLogined)
                {
                    // The package is saved before the encryption dialog is given its path.
                    SaveFileAndLetter(this.CurrentPath);
                    EncryptPage encyptwin = new EncryptPage(currentPath);
                    encyptwin.ShowDialog();
                }
            }
            else
            {
                AppClient.ShowMsg("请先打开一个投标文件。");
            }
        }
        #endregion

        #region 查看菜单

        private void FileOpenViewerFile_Click(object sender, RoutedEventArgs e)
        {
            // Any of .zbid, .tbid or .bid may be chosen; ViewFile decides how it is shown.
            string filePath = FileDialogHelper.OpenFileFromDialog("招投标文件|*.zbid;*.tbid;*.bid", "打开文件", null);
            if (string.IsNullOrEmpty(filePath)) return;

            ViewFile(filePath);
        }

        /// <summary>
        /// 查看文件
        /// </summary>
        /// <param name="filePath"></param>
        private void ViewFile(string filePath)
        {
            // A mode-1 (common) file always shows as an extracted PDF using the tenderer entry, as
            // a sealed bid file does. Otherwise the package type picks the viewer; both spellings
            // of each type are handled alike, and an unknown type throws ArgumentException.
            var editorMode = DocumentHelper.GetFileCreateMode(filePath);
            bool isCommon = editorMode == 1;
            if (isCommon)
            {
                this.OpenZTBidFileView(filePath, EnumFileType.SealedBidFile);
            }
            else
            {
                var packageType = DocumentHelper.GetPackageFileType(filePath);
                switch (packageType)
                {
                    case EnumFileType.TeddererFile:
                    case EnumFileType.TendererFile:
                        OpenBidFileView(filePath, packageType);
                        break;
                    case EnumFileType.SealTeddererFile:
                    case EnumFileType.SealedBidFile:
                        this.OpenZTBidFileView(filePath, packageType);
                        break;
                    default:
                        throw new ArgumentException("未知文件格式。", "packageType");
                }
            }

        }

        //查看投标书
        private void OpenBidFileView(string filePath, EnumFileType packageType)
        {
            // Shows a .bid package in bidViewEditor and sets the viewer toolbar. A TeddererFile
            // gets only the tenderee bill button; a tenderer file gets the bill, export and second
            // seal buttons, and loses the bill button again for a first-envelope package.
            if (string.IsNullOrWhiteSpace(filePath)) return;

            this.gdBidViewer.Visibility = Visibility.Visible;
            this.gdZTBidViewer.Visibility = Visibility.Collapsed;
            this.btnFileExport.Visibility = Visibility.Visible;

            if (packageType == EnumFileType.TeddererFile)
            {
                this.btnShowBillTB.Visibility = Visibility.Collapsed;
                this.btnExportTB.Visibility = Visibility.Collapsed;
                this.btnSignSeal1.Visibility = Visibility.Collapsed;
                this.btnSignSeal2.Visibility = Visibility.Collapsed;
                this.btnEncrypt2.Visibility = Visibility.Collapsed;

                this.btnShowBillZB.Visibility = Visibility.Visible;
            }
            else
            {
                this.btnShowBillTB.Visibility = Visibility.Visible;
                this.btnExportTB.Visibility = Visibility.Visible;
                this.btnSignSeal1.Visibility = Visibility.Collapsed;
                this.btnSignSeal2.Visibility = Visibility.Visible;
                this.btnEncrypt2.Visibility = Visibility.Collapsed;

                this.btnShowBillZB.Visibility = Visibility.Collapsed;

                EnvelopeType envType = DocumentHelper.GetEnvType(filePath);
                if (envType == EnvelopeType.FirstEnvelope)
                    this.btnShowBillTB.Visibility = Visibility.Collapsed;
            }

            // Buttons of a PDF package viewed before do not apply to a .bid.
            this.ToolBaseInfoButton.Visibility = Visibility.Collapsed;
            this.btnShowHiddenEval.Visibility = Visibility.Collapsed;
            // Clearing the seal-span list drops spans left from the package viewed before.
            BorderViewduan.Tag = null;
            BidFileViewOpen(filePath);

            this.lblPath.Text = filePath;
            // From here on the view-tab handlers (export, seal, bill) act on this path.
            filesPath = filePath;
        }

        //查看提取文件
        public void OpenZTBidFileView(string filePath, EnumFileType packageType)
        {
            // Extracts the package's PDF to a fresh temp file on a worker and shows it in pdfAx
            // when done. A SealedBidFile uses the tenderer PDF entry and any other type the
            // tenderee entry; a missing entry fails the worker, and its exception is rethrown in
            // the completion callback.
            string tempPdfFile = CacheHelper.GetTempFilePath() + ".pdf";
            string storageFileName = packageType == EnumFileType.SealedBidFile ? "Braridor_TendererDocument.pdf" : "Braridor_TendereeDocument.pdf";
            AsyncWorker worker = new AsyncWorker()
            {
                Async = () =>
                {
                    using (ZipFileHelper helper = new ZipFileHelper(filePath))
                    {
                        if (!helper.IsExistsFile(storageFileName))
                            throw new Exception("文件已损坏！");
                        helper.ExtractFileToFile(storageFileName, tempPdfFile);
                    }
                }
            };
            this.mc.RunAsync(worker, o =>
            {
                if (o.Status == AsyncWorkerStatus.Completed)
                {
                    if (!string.IsNullOrWhiteSpace(filePath))
                    {
                        this.gdBidViewer.Visibility = Visibility.Collapsed;
                        this.gdZTBidViewer.Visibility = Visibility.Visible;
                        this.InitPdfAxControl();
                        this.btnFileExport.Visibility = Visibility.Visible;

                        this.ToolBaseInfoButton.Visibility = Visibility.Collapsed;
                        this.btnShowHiddenEval.Visibility = Visibility.Collapsed;
                        // SealTeddererFile gets only the tenderee bill button. A tenderer file
                        // gets bill, export and encrypt, then loses bill and export for a mode-1
                        // file (which shows the base-info button instead) or a first-envelope
                        // file; the hidden-evaluation button appears only for a first-envelope
                        // sealed bid.
                        if (packageType == EnumFileType.SealTeddererFile)
                        {
                            this.btnShowBillTB.Visibility = Visibility.Collapsed;
                            this.btnExportTB.Visibility = Visibility.Collapsed;
                            this.btnSignSeal1.Visibility = Visibility.Collapsed;
                            this.btnSignSeal2.Visibility = Visibility.Collapsed;
                            this.btnEncrypt2.Visibility = Visibility.Collapsed;

                            this.btnShowBillZB.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            this.btnShowBillTB.Visibility = Visibility.Visible;
                            this.btnExportTB.Visibility = Visibility.Visible;
                            this.btnSignSeal1.Visibility = Visibility.Collapsed;
                            this.btnSignSeal2.Visibility = Visibility.Collapsed;
                            this.btnEncrypt2.Visibility = Visibility.Visible;

                            this.btnShowBillZB.Visibility = Visibility.Collapsed;
                            if (DocumentHelper.GetFileCreateMode(filePath) == 1)
                            {
                                this.btnShowBillTB.Visibility = Visibility.Collapsed;
                                this.btnExportTB.Visibility = Visibility.Collapsed;
                                this.btnSignSeal1.Visibility = Visibility.Collapsed;
                                this.btnSignSeal2.Visibility = Visibility.Collapsed;

                                this.ToolBaseInfoButton.Visibility = Visibility.Visible;
                            }
                            if (DocumentHelper.IsSealedBid(filePath) && DocumentHelper.GetEnvType(filePath) == EnvelopeType.FirstEnvelope)
                            {
                                btnShowHiddenEval.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                btnShowHiddenEval.Visibility = Visibility.Collapsed;
                            }

                            EnvelopeType envType = DocumentHelper.GetEnvType(filePath);
                            if (envType == EnvelopeType.FirstEnvelope)
                            {
                                this.btnShowBillTB.Visibility = Visibility.Collapsed;
                                this.btnExportTB.Visibility = Visibility.Collapsed;
                            }
                        }

                        // The viewer paths are set only after a successful extraction, and
                        // viewPdfEntryName ties the shown PDF to its entry for SavePdfToZip.
                        BorderViewduan.Tag = null;
                        this.ZTBidFileViewOpen(tempPdfFile);
                        this.lblPath.Text = filePath;
                        filesPath = filePath;
                        fileViewPath = filePath;
                        viewPdfEntryName = storageFileName;
                    }
                }
                else
                    throw o.Exception;
            });
        }
        //查看提取文件
        private void ZTBidFileViewOpen(string filePath)
        {
            // Any file already in pdfAx is closed first so one control instance serves every view.
            // OpenFile returning false shows a message and leaves the viewer empty.
            pdfAx.CloseFile();

            bool iRet = pdfAx.OpenFile(filePath, "");
            if (!iRet)
                AppClient.ShowMsg("打开文件失败！");
        }

        private void InitPdfAxControl()
        {
            // The guard keeps the license, signature mode, hidden toolbar buttons and event
            // subscriptions to one pass per page instance.
            if (pdfAxIsInitialized)
                return;

            pdfAx.AddAboutLicense(Bid.Library.BidLicenses.XS_PDF_LicenseCode);
            //初始化签章组件
            pdfAx.InitSignature2(2);
            //ES签章设置模板
            pdfAx.XS_API_SetLayeoutDesignMode("1");
            pdfAx.SetDocumentMode(2);

            pdfAx.ShowToolBarButton(0, false);
            pdfAx.ShowToolBarButton(1, false);
            pdfAx.ShowToolBarButton(2, false);
            pdfAx.ShowToolBarButton(42, false);
            pdfAx.ShowToolBarButton(37, false);
            pdfAx.ShowToolBarButton(35, false);
            pdfAx.ShowToolBarButton(28, false);
            pdfAx.ShowToolBarButton(34, false);

            // Signing or deleting a signature in the viewer writes the PDF back into the package
            // at once through SavePdfToZip.
            pdfAx.AfterSignPDF += new EventHandler(PdfAx_AfterSignPDF);
            pdfAx.AfterOpenFile += new EventHandler(PdfAx_AfterOpenFile);
            pdfAx.AfterDelSignature += new EventHandler(PdfAx_AfterDelSignature);
            pdfAxIsInitialized = true;
        }

        private void PdfAx_AfterDelSignature(object sender, EventArgs e)
        {
            // The removal of a signature is saved into the package before the success message
            // appears.
            this.SavePdfToZip();
            AppClient.ShowMsg("操作成功！");
        }

        private void PdfAx_AfterOpenFile(object sender, EventArgs e)
        {
            // Switched on for each opened file so bookmarks and signature deletion are available
            // whatever was shown before.
            pdfAx.ShowBookmark(true);
            pdfAx.EnableDeleteSign(true);
        }

        private void PdfAx_AfterSignPDF(object sender, EventArgs e)
        {
            this.SavePdfToZip();
            AppClient.ShowMsg("签章完成！");
        }

        private void SavePdfToZip()
        {
            // The package path is the file being viewed (FilesPath), not the file being edited.
            // The signed PDF replaces the entry it was opened from.
            using (ZipFileHelper zipHelper = new ZipFileHelper(FilesPath))
            {
                // The content comes from the file pdfAx is currently working on; bookmarks and
                // signature deletion are switched on again afterwards.
                zipHelper.SaveFiletoZipFile(this.pdfAx.Ep_GetCurrentFilePath(), viewPdfEntryName);
                pdfAx.ShowBookmark(true);
                pdfAx.EnableDeleteSign(true);
            }
        }

        #endregion

        #region 查看菜单子栏目click操作

        /// <summary>
        /// 还原正常窗口大小
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtNormalWindow(object sender, RoutedEventArgs e)
        {
            NormalWindow();
        }
        private void NormalWindow()
        {
        }
        #endregion

        private void lstEmployees_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Spreads the list width evenly over the columns. Every column except the last gets
            // floor(width / count); for example 1000 px over 3 columns gives the first two 333 px
            // each and the last keeps its own width. Zero columns, NaN or a non-positive width
            // leave the columns unchanged.
            var listView = sender as ListView;
            var gridView = listView.View as GridView;
            if (gridView.Columns.Count == 0)
            {
                return;
            }

            var actualWidth = listView.ActualWidth;
            if ((gridView.Columns.Count == 0)
                || double.IsNaN(actualWidth))
            {
                return;
            }
            if (actualWidth <= 0) return;

            for (var i = 0; i < gridView.Columns.Count - 1; i++)
            {
                gridView.Columns[i].Width = Math.Floor(actualWidth / gridView.Columns.Count);
            }
        }

        private void ListView_SelectChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected item's text is taken as a path; a blank or missing path is dropped from
            // the recent-files XML and the user told, otherwise the file opens through OpenFile.
            if (fileListBox.SelectedIndex == -1) return;
            string filePath = fileListBox.SelectedItem.ToString();
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            {
                this.DeleteFileXml(filePath);
                AppClient.ShowMsg(Window.GetWindow(this), "文件已移动或删除！", "提示", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            else OpenFile(filePath);
        }
        #region 右侧工具栏

        #region 工程信息按钮
        private void ProjectInfo_Click(object sender, RoutedEventArgs e)
        {
            // Opens the project info dialog for the edit package, with the tenderee data read from
            // that package; nothing opens without an edit package.
            if (string.IsNullOrWhiteSpace(currentPath))
            {
                AppClient.ShowMsg(Window.GetWindow(this), "请选择投标文件！", "提示", MessageBoxButton.OK);
                return;
            }
            var projectInfo = new ProjectInfoWin();
            projectInfo.FilePath = currentPath;
            projectInfo.OwnerTendereeInfo = FileOperate.FileOperate.GetDocumentDataOption(currentPath);
            projectInfo.ShowDialog();
        }
        #endregion

        #endregion

        #region 投标书选项卡
        //选项卡选择更改
        private void tabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignored before load and when no tab is selected. Tabs 0 and 1 show the edit path,
            // tab 2 the view path, and any other tab an empty label.
            if (!this.IsLoaded)
            {
                return;
            }
            if (this.tabControl.SelectedIndex == -1)
            {
                return;
            }
            else if (this.tabControl.SelectedIndex == 1 || this.tabControl.SelectedIndex == 0)//投标文件选项卡
            {
                if (!string.IsNullOrWhiteSpace(this.currentPath))
                {
                    this.lblPath.Text = this.currentPath;
                }
                else
                {
                    this.lblPath.Text = string.Empty;
                }
            }
            else if (this.tabControl.SelectedIndex == 2)//查看文件选项卡
            {
                if (!string.IsNullOrWhiteSpace(this.fileViewPath))
                {
                    this.lblPath.Text = this.fileViewPath;
                }
                else
                {
                    this.lblPath.Text = string.Empty;
                }
            }
            else
            {
                this.lblPath.Text = string.Empty;
            }
        }

        #region 投标书编辑选项卡

        #region 报价
        //保存报价清单文件到投标书里面
        private void SaveBqFileToPackageFile(string QdFilename)
        {
            //传进来的QdFilename是清单文件的全路径名，包含路径和文件名
            using (ZipFileHelper zipHelper = new ZipFileHelper(this.currentPath))
            {
                // Both older bill entries are removed first, so the package afterwards holds only
                // the new binary bill under tenderbillfile and its original file name under
                // tenderbillfilename.
                zipHelper.RemoveFile("BraridorTBBills.xml");
                zipHelper.RemoveFile("BraridorTBBills.tbf");
                string name = System.IO.Path.GetFileName(QdFilename);//只要文件名
                zipHelper.SaveFiletoZipFile(QdFilename, "tenderbillfile");//保存清单为二进制文件到投标书里面
                zipHelper.SaveStringToFile("tenderbillfilename", name);//保存清单文件名到投标书里面
            }

        }
        //在投标书中有没有清单文件，如果有，返回到是投标书0 还是BqxmlFile 1里面
        private string IsHaveQdFile()
        {
            using (ZipFileHelper zipHelper = new ZipFileHelper(this.currentPath))
            {
                string str = zipHelper.ExtractTxtFileToString("tenderbillfilename");
                // "nottbf" means a bill was imported by file name. "tbf" means an older
                // BraridorTBBills.tbf entry exists. An empty result means neither.
                string ss = (!string.IsNullOrWhiteSpace(str)) ? "nottbf" : "";
                if (ss == "")
                    ss = (zipHelper.IsExistsFile("BraridorTBBills.tbf")) ? "tbf" : "";
                return ss;
            }
        }
        //从投标书中导出清单文件
        private void OutQdFile()
        {
            using (ZipFileHelper zipHelper = new ZipFileHelper(this.currentPath))
            {
                // The bill is exported only when tenderbillfilename names it, and that name's
                // extension sets the save filter: a stored name bill.cjz gives ext cjz and the
                // filter "cjz files (*.cjz)|*.cjz". An existing target is deleted before
                // extraction; cancelling the dialog returns with no message.
                string str = zipHelper.ExtractTxtFileToString("tenderbillfilename");
                if (string.IsNullOrWhiteSpace(str))
                {
                    AppClient.ShowMsg(System.Windows.Window.GetWindow(this), "包中不存在商务报价文件！", "提示", MessageBoxButton.OK);
                    return;
                }
                //取得扩展名
                string ext = System.IO.Path.GetExtension(str);
                ext = ext.Replace(".", "");

                string fileName = FileDialogHelper.SaveFileFromDialog(ext + " files (*." + ext + ")|*." + ext, "", null);

                if (!string.IsNullOrWhiteSpace(fileName))
                {
                    if (File.Exists(fileName))
                        File.Delete(fileName);
                    zipHelper.ExtractFileToFile("tenderbillfile", fileName);//从投标书中导出清单文件
                }
                else
                    return;

            }
            AppClient.ShowMsg(System.Windows.Window.GetWindow(this), "导出商务报价完成！", "提示", MessageBoxButton.OK);
        }
        //判断投标书中是否导入了投标报价文件
        private bool HasTbfFile()
        {
            // True when a bill file name is stored in the package. Otherwise
            // TbfHelper.ExtractNewGuidNameFile is asked for a file; a non-empty result is deleted
            // and still counts as a bill, while an empty string means there is none.
            using (ZipFileHelper zipHelper = new ZipFileHelper(this.currentPath))
            {
                string str = zipHelper.ExtractTxtFileToString("tenderbillfilename");
                if (!string.IsNullOrWhiteSpace(str))
                {
                    return true;
                }
            }
            string name = TbfHelper.ExtractNewGuidNameFile(currentPath, "BraridorTBBills.xml");
            if (name != "")//如果exe文件路径中存在以guid命名的符合规范的清单文件，则删除该文件
            {
                System.IO.File.Delete(name);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 编辑界面的导出按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditFileExport_Click(object sender, RoutedEventArgs e)
        {
            // Exports bidEditor's package to Word. The loading text is reset in the completion
            // callback whether or not the export succeeded, and a failure is rethrown there.
            if (string.IsNullOrWhiteSpace(this.bidEditor.PackagePath))
            {
                AppClient.ShowMsg(Window.GetWindow(this), "请先打开一个文件！");
                return;
            }
            string SaveFileName = FileDialogHelper.SaveFileFromDialog("Word文档 (*.docx)|*.docx", "", null);
            if (!string.IsNullOrWhiteSpace(SaveFileName))
            {
                this.mc.LoadingAdornerContent.LoadingText = "正在导出文件，请稍后...";
                AsyncWorker worker = new AsyncWorker()
                {
                    Async = () =>
                    {
                        // Exporting needs an STA thread, as WPF document objects require. Join
                        // keeps the async worker busy until the export has finished; its failure
                        // is passed on to the worker.
                        Exception error = null;
                        Thread t = new Thread(new ThreadStart(() =>
                        {
                            try { BidEditHelper.ExportOtherFormatFile(this.bidEditor.PackagePath, SaveFileName); }
                            catch (Exception ex) { error = ex; }
                        }));
                        t.SetApartmentState(ApartmentState.STA);
                        t.IsBackground = true;
                        t.Start();
                        t.Join();
                        if (error != null) throw error;
                    }
                };
                this.mc.RunAsync(worker, o =>
               {
                   this.mc.LoadingAdornerContent.ResetLoadingText();
                   if (o.Status == AsyncWorkerStatus.Completed)
                   {
                       AppClient.ShowMsg(Window.GetWindow(this), "导出成功");
                   }
                   else
                       throw o.Exception;
               });
            }
        }

        //加密文件
        private void FileEncrypt_Click(object sender, RoutedEventArgs e)
        {
            // Login is offered once; the encryption page opens with an empty path only for a
            // logged-in user.
            if (!AppClient.User.IsLogined)
                LoginHelper.Login();
            if (AppClient.User.IsLogined)
                this.FileTool.InitEcryptPage("");
        }
        #endregion
        #endregion
        #endregion

        #region 文件操作
        //打开文件
        private void FileOpen_Click(object sender, RoutedEventArgs e)
        {
            // Seal spans of the edit view are cleared before opening, and check results of the
            // previous package are closed after it.
            string filerName = FileDialogHelper.OpenFileFromDialog("招投标文件 (*.bid)|*.bid", "", null);
            if (!string.IsNullOrWhiteSpace(filerName))
            {
                BorderEditduan.Tag = null;
                OpenFile(filerName);
                CloseCheckList();
            }
        }

        #region 打开文件

        #region 最近打开文件Xml
        /// <summary>
        /// 将投标书名称保存到XML
        /// </summary>
        /// <param name="name"></param>
        public void SaveNameToRecentlyXml(string name, string StateStr = "")
        {
            // Rebuilds the recent-files entry for name: entries with the same path are removed,
            // keeping their states value when none is passed, and a new entry stamped with the
            // current time goes to the top. An old entry without states and no StateStr yields
            // "待加密". The provider is refreshed so bound lists update.
            XElement Home = XElement.Load(RecentlyFile);
            IEnumerable<XElement> Rf = Home.Elements();
            var vs = Rf.Where(c => (string)c.Attribute("path") == name);
            if (vs.Count() > 0)
            {
                foreach (var item in vs)
                {
                    if (item.Attribute("states") != null && StateStr == "")
                        StateStr = item.Attribute("states").Value;
                    else if (string.IsNullOrWhiteSpace(StateStr))
                    {
                        StateStr = "待加密";
                    }
                    item.Remove();
                }
            }
            XElement xElement = new XElement("File",
                 new XAttribute("name", Path.GetFileName(name)),
                 new XAttribute("openDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                 new XAttribute("path", name),
                 new XAttribute("states", StateStr));
            Home.AddFirst(xElement);
            // Rf is a live view of the children, so the count now includes the new entry; at 11
            // entries the last, oldest one is dropped, leaving 10.
            if (Rf.Count() > MAXRECENTLYFILELENGTH)
            {
                Rf.ToList()[Rf.Count() - 1].Remove();
            }
            Home.Save(RecentlyFile);
            var xmlDataProvider = (XmlDataProvider)FindResource("RecentlyFiles");
            xmlDataProvider.Refresh();
        }
        #endregion

        #region 保存文件
        /// <summary>
        /// Gate for save, encrypt and file creation. Fails with a message when no edit package is
        /// set, the file is gone, it exceeds 209715200 bytes (200 × 1024 × 1024) while
        /// verifyFileSize is true, it is already sealed, or main.xml, template.xml or data.xml is
        /// missing. Checks run in that order and stop at the first failure.
        /// </summary>
        private bool Verify(bool verifyFileSize = true)
        {
            if (string.IsNullOrWhiteSpace(currentPath))
            {
                AppClient.ShowMsg("请选择工程文件!");
                return false;
            }
            System.IO.FileInfo file = new System.IO.FileInfo(this.currentPath);
            if (!File.Exists(currentPath))
            {
                AppClient.ShowMsg("当前文件已经被移除，请重新打开文件");
                return false;
            }
            if (verifyFileSize && file.Length > 209715200L)
            {
                AppClient.ShowMsg("投标文件最大不能超过200M。", "用户提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            //检查是否有签章文件
            if (PackageUtil.CheckSignSeal(currentPath))
            {
                AppClient.ShowMsg("当前投标文件已被签章，不可以编辑,你可以用查看文件删除签章！");
                return false;
            }
            using (ZipFileHelper helper = new ZipFileHelper(this.CurrentPath))
            {
                string errorMsg = "保存错误,投标文件已经损坏!";
                if (!helper.IsExistsFile("main.xml"))
                {
                    AppClient.ShowMsg(errorMsg);
                    return false;
                }
                if (!helper.IsExistsFile("template.xml"))
                {
                    AppClient.ShowMsg(errorMsg);
                    return false;
                }
                if (!helper.IsExistsFile("data.xml"))
                {
                    AppClient.ShowMsg(errorMsg);
                    return false;
                }
            }
            return true;
        }
        //文件保存
        private void FileSave_Click(object sender, RoutedEventArgs e)
        {
            // The size is not checked on a plain save, so a large package can still be saved; it
            // then fails Verify(true) on encryption or file creation.
            if (!Verify(false))
                return;

            if (!string.IsNullOrWhiteSpace(this.bidEditor.PackagePath))
            {
                // Saves the editor and starts the letter data write in the background, so the
                // success message can appear before that write has ended.
                SaveFileAndLetter(bidEditor.PackagePath);
                AppClient.ShowMsg("保存成功!");
            }
            else
                AppClient.ShowMsg("没有要保存的文件!");
        }

        private void ThreadStartingPoint()
        {
        }

        //是否另存为
        private void FileSaveAs_Click(object sender, RoutedEventArgs e)
        {
            // Save As needs an edit package; bidEditor writes to the chosen name, and a failure
            // shows the exception message.
            if (string.IsNullOrWhiteSpace(currentPath))
            {
                AppClient.ShowMsg(Window.GetWindow(this), "请选择工程文件！", "提示", MessageBoxButton.OK);
                return;
            }
            string filename = FileDialogHelper.SaveFileFromDialog("全部文件 (*.*)|*.*|招投标文件(*.bid)|*.bid", "", null);
            if (!string.IsNullOrEmpty(filename))
            {
                try
                {
                    this.bidEditor.SavePackageAs(filename);
                    AppClient.ShowMsg(Window.GetWindow(this), "另存成功！", "提示", MessageBoxButton.OK);
                }
                catch (Exception ee)
                {
                    AppClient.ShowMsg(ee.Message);
                    return;
                }
            }
        }
        private void exportxps()
        {
            string filePath = @"c:\1.xps";
            if (!string.IsNullOrEmpty(filePath))
            {
                var p = Package.Open(filePath, FileMode.Create);
                var xpsDoc = new XpsDocument(p);
                var xpsWriter = XpsDocument.CreateXpsDocumentWriter(xpsDoc);

                FlowDocument xpsdoc = System.Windows.Markup.XamlReader.Parse(@"C:\Users\Administrator\Desktop\BID\54becba150564b0eb019f949b824bb16.docx.wpf.xml") as FlowDocument;
                xpsWriter.Write(new RichTextBox(xpsdoc));

                //关闭文档
                xpsDoc.Close();
                p.Close();
            }
        }

        /// <summary>
        /// Walks down the visual tree through the first child at each level and returns the first
        /// RichTextBox found.
        /// </summary>
        private DependencyObject GetRichTextBox(DependencyObject dep)
        {
            DependencyObject parent = VisualTreeHelper.GetChild(dep, 0);
            if (parent is RichTextBox)
            {
                return parent;
            }
            return GetRichTextBox(parent);
        }

        private void FileExport_Click(object sender, RoutedEventArgs e)
        {
            // Exports the view-tab package to PDF. The extension chooses the way: .bid is rendered
            // through BidSaveToPdf, .zbid and .tbid copy their stored PDF entry, and other
            // extensions only show a message. Comparisons ignore case.
            if (string.IsNullOrWhiteSpace(filesPath))
            {
                AppClient.ShowMsg(Window.GetWindow(this), "请先打开一个文件！", "提示", MessageBoxButton.OK);
                return;
            }
            string fileExtension = System.IO.Path.GetExtension(filesPath);
            // A common (mode 1) file holds its document as the tenderer PDF, as a .tbid does.
            if (DocumentHelper.GetFileCreateMode(filesPath) == 1)
                fileExtension = ".tbid";
            string savePath = FileDialogHelper.SaveFileFromDialog("pdf文档 (*.pdf)|*.pdf", "", null);
            if (!string.IsNullOrWhiteSpace(savePath))
            {
                if (string.Compare(fileExtension, ".bid", true) == 0)
                    BidSaveToPdf(savePath);
                else if (string.Compare(fileExtension, ".zbid", true) == 0 || string.Compare(fileExtension, ".tbid", true) == 0)
                    ZTBidSaveToPdf(savePath, fileExtension);
                else
                    AppClient.ShowMsg("未知文件格式！");
            }
        }

        //导出提取文件PDF
        private void ZTBidSaveToPdf(string savePath, string fileEx)
        {
            // The PDF entry follows the extension: .zbid holds the tenderee document and .tbid the
            // tenderer document. A missing entry throws on the UI thread instead of showing a
            // message.
            using (ZipFileHelper fileHelper = new ZipFileHelper(filesPath))
            {
                string storageFileName = "";
                if (string.Compare(fileEx, ".zbid", true) == 0)
                {
                    storageFileName = "Braridor_TendereeDocument.pdf";
                }
                else if (string.Compare(fileEx, ".tbid", true) == 0)
                {
                    storageFileName = "Braridor_TendererDocument.pdf";
                }
                if (!fileHelper.IsExistsFile(storageFileName))
                    throw new Exception("文件已损坏！");
                fileHelper.ExtractFileToFile(storageFileName, savePath);
                AppClient.ShowMsg("导出成功！");
            }
        }
        //导出文件PDF
        private void BidSaveToPdf(string savePath)
        {
            // Renders the .bid at filesPath on an STA thread inside the async worker, in the same
            // way as EditFileExport_Click, then offers to open the result; a .pdf target opens in
            // PdfViewWindow and any other goes to the shell.
            this.mc.LoadingAdornerContent.LoadingText = "正在导出文件，请稍后...";
            AsyncWorker worker = new AsyncWorker()
            {
                Async = () =>
                {
                    Exception error = null;
                    Thread t = new Thread(new ThreadStart(() =>
                    {
                        try { BidEditHelper.ExportOtherFormatFile(this.filesPath, savePath); }
                        catch (Exception ex) { error = ex; }
                    }));
                    t.SetApartmentState(ApartmentState.STA);
                    t.IsBackground = true;
                    t.Start();
                    t.Join();
                    if (error != null) throw error;
                }
            };
            this.mc.RunAsync(worker, o =>
            {
                this.mc.LoadingAdornerContent.ResetLoadingText();
                if (o.Status == AsyncWorkerStatus.Completed)
                {
                    var rs = AppClient.ShowMsg(Window.GetWindow(this), "导出成功，是否查看?", "提示", MessageBoxButton.YesNo, MessageBoxImage.Asterisk);
                    if (rs == MessageBoxResult.Yes)
                    {
                        if (string.Compare(System.IO.Path.GetExtension(savePath), ".pdf", true) == 0)
                            new PdfViewWindow(savePath).ShowDialog();
                        else
                            Process.Start(savePath);
                    }
                }
                else
                    throw o.Exception;
            });
        }
        #endregion
        #endregion

        private System.Windows.Media.Imaging.BitmapImage GetImageASource(string imageFileName)
        {
            // Loads an image from the ImagesA folder next to the executable by absolute URI.
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ImagesA\\" + imageFileName);
            return new BitmapImage(new Uri(path, UriKind.Absolute));
        }
        private void MainEntry_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The launcher options are set before the temp folder is deleted; a failing
                // delete, such as a missing folder, is swallowed, and the recent-files list is set
                // up after the try in every case.
                this.LauncherOptions = new LauncherOption
                {
                    WindowResizeMode = System.Windows.ResizeMode.CanResize,
                    TopMost = false,
                    ShowTitle = false,
                    MinWidth = 1200,
                    MinHeight = 700,
                };

                Directory.Delete(@"c:\TbfTemp", true);
            }
            catch { }
            this.InitXmlFile();
        }
        private void InitXmlFile()
        {
            // Creates an empty Files root when the recent-files XML is missing, then points the
            // RecentlyFiles provider at it so the bound list reloads from disk.
            if (!File.Exists(RecentlyFile))
            {
                CreateXmlFile(RecentlyFile);
            }

            XmlDataProvider xmlDataProvider = (XmlDataProvider)FindResource("RecentlyFiles");
            xmlDataProvider.Source = new Uri(RecentlyFile);
            xmlDataProvider.Refresh();
        }
        private void CreateXmlFile(string xmlFilePath)
        {
            XDocument xDoc = new XDocument(
            new XDeclaration("1.0", "utf-8", "yes"),
                   new XElement("Files")
                   );
            xDoc.Save(xmlFilePath);

        }
        #endregion

        #region 双击文件列表
        private void fileListBox_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // Items come from the RecentlyFiles provider as XmlElement nodes, so the path is read
            // from their path attribute; a missing file is reported and removed from the list,
            // otherwise OpenFile routes it.
            if (fileListBox.SelectedIndex == -1)
                return;
            var xmlNode = fileListBox.SelectedItem as XmlElement;
            if (xmlNode == null)
                return;
            string filePath = xmlNode.Attributes["path"].Value;
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
            {
                AppClient.ShowMsg(Window.GetWindow(this), "文件已移动或删除！", "提示", MessageBoxButton.OK);
                DeleteFileXml(filePath);
            }
            else OpenFile(filePath);
        }
        private void DeleteFileXml(string path)
        {
            // Only the first entry with a matching path is removed. The file is rewritten and the
            // provider reloaded only when such an entry was found.
            XElement source = XElement.Load(RecentlyFile);
            XElement firstItem = source.Elements("File").Where(r => r.Attribute("path").Value == path).FirstOrDefault();
            if (firstItem != null)
            {
                firstItem.Remove();
                source.Save(RecentlyFile);
                InitXmlFile();
            }

        }
        #endregion

        //文件新建
        private void NewFile_Click(object sender, MouseButtonEventArgs e)
        {
            //新建文件为招投标文件类型
            this.SelectFileType();
        }
        private void SelectFileType()
        {
            // The template dialog yields both a tender path and a bid path; after an OK result
            // only TbFilePath is opened for editing.
            TemplateSelWin win = new TemplateSelWin();
            win.Owner = System.Windows.Window.GetWindow(this);
            win.ShowDialog();

            if (win.DialogResult == true)
            {
                string zbfilepath = win.ZbFilePath;
                string tbfilepath = win.TbFilePath;

                OpenFile(tbfilepath);

            }
        }
        private void OpenCommonFile(string path)
        {
            // Common files are edited in gdCommonFile on tab 1 instead of bidEditor; the bid grid
            // is collapsed, and the path becomes the edit path and tops the recent list.
            this.tabControl.SelectedIndex = 1;
            gdBid.Visibility = Visibility.Collapsed;
            gdCommonFile.Visibility = Visibility.Visible;
            gdCommonFile.OpenFile(path);
            currentPath = path;
            lblPath.Text = path;
            SaveNameToRecentlyXml(path);
        }
        private void NewFile()
        {
            // Copies a chosen downloaded file to a new name and opens the copy. File.Copy without
            // overwrite throws when the target exists, and that message is shown.
            string fileName = FileDialogHelper.OpenFileFromDialog("All files (*.*)|*.*|bid files (*.bid)|*.bid", "请选择下载的招标文件", null);

            if (!string.IsNullOrWhiteSpace(fileName))
            {
                string SaveFileName = FileDialogHelper.SaveFileFromDialog("All files (*.*)|*.*|bid files (*.bid)|*.bid", "", null);
                if (!string.IsNullOrEmpty(SaveFileName))
                {
                    try
                    {
                        System.IO.File.Copy(fileName, SaveFileName);
                        OpenFile(SaveFileName);
                    }
                    catch (Exception ee)
                    {
                        AppClient.ShowMsg(ee.Message);
                        return;
                    }
                }
            }
        }
        //打开投标书
        private void OpenFile(string path)
        {
            // Mode 1 marks a common file; every other mode goes through the bid-package checks in
            // OpenBidFile.
            int editorMode = DocumentHelper.GetFileCreateMode(path);
            if (editorMode == 1)
            {
                OpenCommonFile(path);
            }
            else
                OpenBidFile(path);
        }
        private void OpenBidFile(String path)
        {
            //判断是否是投标书
            if (PackageUtil.GetPackageType(path) != EnumBidType.TED)
            {
                // A package that is not of the TED type is taken off the recent list and can only
                // be viewed.
                DeleteFileXml(path);
                AppClient.ShowMsg(Window.GetWindow(this), "当前文件不是投标文件，不可以编辑,你可以用查看文件查看这个文件！", "提示", MessageBoxButton.OK);
                return;
            }
            // A sealed package is refused but stays in the recent list.
            if (PackageUtil.CheckSignSeal(path))
            {
                AppClient.ShowMsg(Window.GetWindow(this), "当前投标文件已被签章，不可以编辑,你可以用查看文件查看这个文件！", "提示", MessageBoxButton.OK);
                return;
            }
            // The template is repaired in place when its check fails, before the bill type or any
            // other entry is read.
            if (!RepairTemplateHelper.Check(path))
                RepairTemplateHelper.Repair(path);
            BqType bqType = DocumentHelper.GetPackageBqType(path);
            // A rejected package (TBF bill or non-template) leaves currentPath on the file
            // still shown in the editor.
            if (bqType == BqType.Tbf)
            {
                AppClient.ShowMsg(Window.GetWindow(this), "该投标文件中的清单格式为TBF，请使用新的招标文件重新编制！", "提示", MessageBoxButton.OK);
                return;
            }

            using (ZipFileHelper zipHelper = new ZipFileHelper(path))
            {
                if (zipHelper.ExtractTxtFileToString("filetype").Contains("feifanben"))
                {
                    return;
                }
                currentPath = path;
                // _fileAddressType changes only when tenderfilever reads as non-null; a blank
                // areaCode gives Note, otherwise the text must name a FileAddressType member or
                // Enum.Parse throws.
                string tenderFileVer = zipHelper.ExtractTxtFileToString("tenderfilever");
                if (tenderFileVer != null)
                {
                    string areaCode = zipHelper.ExtractTxtFileToString("areaCode");
                    if (string.IsNullOrWhiteSpace(areaCode))
                        _fileAddressType = FileAddressType.Note;
                    else
                        _fileAddressType = (FileAddressType)Enum.Parse(typeof(FileAddressType), areaCode);
                }
            }

            bool hasTbill = !String.IsNullOrEmpty(FileBusiness.GetTBChapter(path));
            // On tab 1 the label is set now; otherwise the switch to tab 1 is queued, and
            // tabControl_SelectionChanged then shows currentPath.
            if (this.tabControl.SelectedIndex == 1)
            {
                this.lblPath.Text = path;
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render,
                new Action(() =>
                {
                    this.tabControl.SelectedIndex = 1;
                }));
            }

            ShowDaohang(true);

            // Bill panels of the previous package are cleared before the editor loads the new one.
            GridBills.Children.Clear();

            // A common file opened before leaves its panel shown in place of the editor.
            gdBid.Visibility = Visibility.Visible;
            gdCommonFile.Visibility = Visibility.Collapsed;
            this.Jsubiao.Visibility = Visibility.Visible;

            bidEditor.Visibility = Visibility.Visible;
            this.bidEditor.OpenPackage(path);

            // After a successful open every toolBar1 button is enabled except the five named ones;
            // SetButtonStatus disables the same set.
            foreach (var item in this.toolBar1.Items)
            {
                if (item is Button)
                {
                    var button = item as Button;
                    if (button.Name != "NewAdd" && button.Name != "DaKaiFile" && button.Name != "ExportWord" && button.Name != "Encrypt" && button.Name != "btnSignSeal")
                    {
                        button.IsEnabled = true;
                    }
                }
            }
            SaveNameToRecentlyXml(path);
        }

        #region 项目清单
        private void ProjectList_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region 进行文件检查
        //检查文件
        private void CheckFile_Click(object sender, RoutedEventArgs e)
        {
            // Checks each field of data.xml against the editor's current flow document, using
            // template.xml as the rule source, and lists the problems found.
            if (string.IsNullOrWhiteSpace(currentPath))
            {
                AppClient.ShowMsg(Window.GetWindow(this), "请选择投标文件！", "提示", MessageBoxButton.OK);
                return;
            }

            if (this.bidEditor.CurFlowDocument == null)
            {
                return;
            }

            if (CheckedList.HasItems)
            {
                CheckedList.Items.Clear();
            }
            // The busy text is set and the check queued at Background priority so the busy
            // indicator can render before the check runs on the UI thread.
            busyCtrl.IsBusy = true;
            busyCtrl.Text = "正在检查文件...";
            this.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    XmlDocument xdom;
                    XDocument xDoc;
                    using (ZipFileHelper zipHelper = new ZipFileHelper(currentPath))
                    {
                        string templateXml = zipHelper.ExtractTxtFileToString("template.xml");
                        string dataXml = zipHelper.ExtractTxtFileToString("data.xml");

                        xdom = new XmlDocument();
                        xdom.LoadXml(templateXml);

                        xDoc = XDocument.Parse(dataXml);
                    }
                    var items = from xml in xDoc.Descendants("field") select xml;
                    // The shared check list is cleared first so results of an earlier check do not
                    // mix in.
                    DocumentCheck.Instance.CheckList.Clear();
                    foreach (var field in items)
                    {
                        DocumentCheck.Instance.CheckFile(field, this.bidEditor.CurFlowDocument, xdom);
                    }

                    if (DocumentCheck.Instance.CheckList.Count > 0)
                    {
                        foreach (var item in DocumentCheck.Instance.CheckList)
                        {
                            ListViewItem listItem = new ListViewItem();
                            listItem.Content = item.ErrorText;
                            // Each list item carries the offending element in Tag;
                            // CheckedList_SelectionChanged reads it back to locate and highlight
                            // the text.
                            listItem.Tag = item.Element;
                            CheckedList.Items.Add(listItem);
                        }
                    }
                    ErrorTextScroll.Visibility = Visibility.Visible;
                    busyCtrl.IsBusy = false;
                }),
            System.Windows.Threading.DispatcherPriority.Background);
        }
        private void CloseCheck_Click(object sender, RoutedEventArgs e)
        {
            CloseCheckList();
        }
        /// <summary>
        /// Restores the highlighted text's colour, empties the result list and hides the panel.
        /// CurrentCheckItem keeps its value, so a later restore reapplies the same stored colour.
        /// </summary>
        public void CloseCheckList()
        {
            if (CurrentCheckItem != null)
            {
                CurrentCheckItem.SetLastColor();
            }
            if (CheckedList.HasItems)
            {
                CheckedList.Items.Clear();
            }
            if (ErrorTextScroll.Visibility == Visibility.Visible)
            {
                ErrorTextScroll.Visibility = Visibility.Collapsed;
            }
        }
        private void MinCheck_Click(object sender, RoutedEventArgs e)
        {
            // Minimising and maximising only collapse or show CheckScroll; the results stay in the
            // list.
            CheckScroll.Visibility = Visibility.Collapsed;
        }

        private void MaxCheck_Click(object sender, RoutedEventArgs e)
        {
            CheckScroll.Visibility = Visibility.Visible;
        }
        #endregion

        #region 附加其它文件
        private void AddsFile_Click(object sender, RoutedEventArgs e)
        {
            // Picks any file and stores it in the edit package under OtherFiles/ with its own file
            // name; the edit package is checked only after the dialog closes.
            string QdFile = FileDialogHelper.OpenFileFromDialog("All files (*.*)|*.*", "", null);
            if (!string.IsNullOrWhiteSpace(QdFile))
            {
                if (string.IsNullOrWhiteSpace(currentPath))
                {
                    AppClient.ShowMsg(Window.GetWindow(this), "请选择投标文件！", "提示", MessageBoxButton.OK);
                    return;
                }
                using (ZipFileHelper zipHelper = new ZipFileHelper(currentPath))
                {
                    try
                    {
                        zipHelper.SaveFiletoZipFile(QdFile, "OtherFiles/" + Path.GetFileName(QdFile));
                        AppClient.ShowMsg(Window.GetWindow(this), "保存成功！", "提示", MessageBoxButton.OK);

                    }
                    catch (Exception ee)
                    {
                        AppClient.ShowMsg(Window.GetWindow(this), "保存失败" + ee.Message, "提示", MessageBoxButton.OK);
                    }
                }
            }
        }
        #endregion

        #region 打开引导下一步
        private void NewFile_Click(object sender, RoutedEventArgs e)
        {
            SelectFileType();
        }
        #endregion

        #region 打开查看文件
        private void ViewFile_Click(object sender, RoutedEventArgs e)
        {
            // Lists the files attached to the edit package in the OtherFiles dialog.
            if (string.IsNullOrWhiteSpace(currentPath))
            {
                AppClient.ShowMsg(Window.GetWindow(this), "请选择投标文件！", "提示", MessageBoxButton.OK);
                return;
            }
            var othFile = new OtherFiles(currentPath);
            othFile.ShowDialog();
        }
        #endregion

        #region 错误处理
        private void CheckedList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The previous highlight is undone first. An image target is only scrolled into view;
            // a text target is scrolled to, its background kept in CurrentCheckItem, and painted
            // light pink. The date run is used in preference to the start canvas's parent element.
            if (CurrentCheckItem != null)
            {
                CurrentCheckItem.SetLastColor();
            }
            if (CheckedList.SelectedItem == null)
            {
                return;
            }
            ElementLogicText item = (CheckedList.SelectedItem as FrameworkElement).Tag as ElementLogicText;
            if (item != null)
            {
                TextElement te = null;
                if (item.Image != null)
                {
                    item.Image.BringIntoView();
                }
                else
                {
                    if (item.DateTimeRun != null)
                    {
                        te = item.DateTimeRun;
                    }
                    else if (item.StartCanvas != null)
                    {
                        te = item.StartCanvas.Parent as TextElement;
                    }
                    te.BringIntoView();
                    CurrentCheckItem = new TextElementInfo(te, te.Background);
                    te.Background = Brushes.LightPink;
                }
            }
        }
        #endregion

        #region 导入清单 菜单事件
        private void btnImportBill_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(this.CurrentPath))
            {
                AppClient.ShowMsg(Window.GetWindow(this), "请先打开一个文件！", "提示", MessageBoxButton.OK);
                return;
            }
            // The chapter dialog gets the package path and the UniqueId of the tenderer bill
            // already stored in it, or a null Guid when none is stored.
            Braridor.Doc.Helper.TendererBillInfo st = DocumentHelper.GetTendererBill(currentPath);
            string path = this.CurrentPath;
            ChapterSelectWnd win = new ChapterSelectWnd(path, st == null ? new Guid?() : st.UniqueId);
            var dlgResult = win.ShowDialog();
        }

        private void btnShowBillTB_Click(object sender, RoutedEventArgs e)
        {
            // Shows the tenderer bill of the view package only for a template package whose
            // bidtype entry is tb, and only when its bill type is CJZ or PDF.
            using (ZipFileHelper zipHelper = new ZipFileHelper(filesPath))
            {
                if (zipHelper.ExtractTxtFileToString("filetype").Contains("feifanben"))
                {
                    AppClient.ShowMsg(Window.GetWindow(this), "当前打开的文件不是范本文件！", "提示", MessageBoxButton.OK);
                    return;
                }
                if (!zipHelper.ExtractTxtFileToString("bidtype").Equals("tb"))
                {
                    AppClient.ShowMsg(Window.GetWindow(this), "当前打开的文件不是投标文件！", "提示", MessageBoxButton.OK);
                    return;
                }
            }


            var bqType = DocumentHelper.GetPackageBqType(filesPath);
            if (bqType == BqType.Cjz || bqType == BqType.Pdf)
            {
                BillCJZHelper.ShowTBBill(filesPath, mc);
            }
            else
            {
                AppClient.ShowMsg(Window.GetWindow(this), "文件中不存在投标清单！", "提示", MessageBoxButton.OK);
            }
        }

        private void btnShowBillZB_Click(object sender, RoutedEventArgs e)
        {
            // Opens the tenderee bill viewer for the view package.
            if (!string.IsNullOrEmpty(filesPath))
            {
                var viewBillWnd = new ViewTendereeBillWnd(this.filesPath);
                viewBillWnd.ShowDialog();
            }
            else
                AppClient.ShowMsg(Window.GetWindow(this), "请先打开一个文件！", "提示", MessageBoxButton.OK);
        }
        #endregion

        #region 查看商务标清单
        private void btnViewTB_Click(object sender, RoutedEventArgs e)
        {
            // Shows the tenderer bill of the edit package; nothing shows without one.
            if (string.IsNullOrEmpty(CurrentPath))
            {
                AppClient.ShowMsg(Window.GetWindow(this), "请先打开或新建投标文件！", "提示", MessageBoxButton.OK);
            }
            else
                BillCJZHelper.ShowTBBill(CurrentPath, this.mc);
        }

        /// <summary>
        /// 导出清单事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExportTB_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(filesPath))
            {
                AppClient.ShowMsg(Window.GetWindow(this), "请先打开一个文件！", "提示", MessageBoxButton.OK);
                return;
            }

            // The save dialog defaults to .PDF for a PDF bill and .CJZ otherwise. A failed export
            // deletes any partial target file, and the helper's message is shown either way.
            BqType type = DocumentHelper.GetPackageBqType(filesPath);
            string defaultExt = ".CJZ";
            if (type == BqType.Pdf) defaultExt = ".PDF";

            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = string.Format("投标报价文件 (*{0})|*{0}", defaultExt);
            sfd.DefaultExt = defaultExt;
            if (sfd.ShowDialog() == true)
            {
                var fileNa = sfd.FileName;
                var rs = BillCJZHelper.ExportTendererBill(this.FilesPath, fileNa);
                if (!rs.Result)
                {
                    if (File.Exists(fileNa))
                    {
                        File.Delete(fileNa);
                    }

                }
                AppClient.ShowMsg(Window.GetWindow(this), rs.MSG, "提示", MessageBoxButton.OK);
            }
        }
        /// <summary>
        /// 菜单选项投标清单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuShowBq_Click(object sender, RoutedEventArgs e)
        {

            // Shows the tenderer bill of the edit package, with the same check as btnViewTB_Click
            // and its own message.
            if (string.IsNullOrWhiteSpace(currentPath))
            {
                AppClient.ShowMsg(Window.GetWindow(this), "没有打开投标文件！", "提示", MessageBoxButton.OK);
                return;
            }
            Window win = Window.GetWindow(this);

            BillCJZHelper.ShowTBBill(currentPath, this.mc);
        }
        /// <summary>
        /// 导出投标报价文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShowInventory_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(currentPath))
            {
                AppClient.ShowMsg(Window.GetWindow(this), "请先打开一个文件！", "提示", MessageBoxButton.OK);
                return;
            }

            // Exports the bill stored at BqPath inside the edit package. The copy runs on a
            // BackgroundWorker; a failed ResultInfo is rethrown in DoWork so RunWorkerCompleted
            // sees it in Error, deletes any partial file and reports it. GridBusy covers the page
            // until completion.
            var tenderBill = DocumentHelper.GetTendererBill(currentPath);
            if (tenderBill != null && !String.IsNullOrEmpty(tenderBill.BqPath))
            {
                BqType type = DocumentHelper.GetPackageBqType(currentPath);
                string defaultExt = ".CJZ";
                if (type == BqType.Pdf) defaultExt = ".PDF";

                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = string.Format("投标报价文件|*{0}", defaultExt);

                if (sfd.ShowDialog() == true)
                {
                    string savePath = sfd.FileName;

                    GridBusy.Visibility = Visibility.Visible;
                    using (BackgroundWorker bg = new BackgroundWorker())
                    {
                        bg.DoWork += (od, de) =>
                        {
                            ResultInfo info = DocumentHelper.ExportFileFromBid(this.currentPath, tenderBill.BqPath, savePath);
                            if (!info.CompletedSuccessfully)
                                throw info.Exception;

                        };
                        bg.RunWorkerCompleted += (ow, ew) =>
                        {
                            GridBusy.Visibility = Visibility.Hidden;
                            if (ew.Error != null)
                            {
                                if (File.Exists(savePath))
                                {
                                    File.Delete(savePath);
                                }
                                AppClient.ShowMsg(Window.GetWindow(this), "导出失败：" + ew.Error.Message, "提示", MessageBoxButton.OK);
                            }
                            else
                                AppClient.ShowMsg(Window.GetWindow(this), "操作成功！", "提示", MessageBoxButton.OK);
                        };
                        bg.RunWorkerAsync();
                    }
                }
            }
            else
            {

                AppClient.ShowMsg(Window.GetWindow(this), "没有投标报价文件！", "提示", MessageBoxButton.OK);

            }
        }
        #endregion

        #region 数据导入
        private void DataImport1_Initialized(object sender, EventArgs e)
        {
            // Detaches the DataImport button's own context menu; DataImport2_Click opens
            // contextMenu below the button instead.
            this.DataImport.ContextMenu = null;
        }

        private void DataImport2_Click(object sender, RoutedEventArgs e)
        {
            contextMenu.PlacementTarget = this.DataImport;
            contextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            contextMenu.IsOpen = true;
        }
        #endregion

        #region 帮助和账户

        /// <summary>
        /// 显示帮助信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnHelpMenu_Click(object sender, RoutedEventArgs e)
        {
            HelpAndFileWndHelper.ShowHelpWnd(Window.GetWindow(this));
        }


        /// <summary>
        /// 点击用户信息图片触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUser_Click(object sender, RoutedEventArgs e)
        {
            // Logged out, the click starts a login; logged in, it opens the settings menu.
            if (!AppClient.User.IsLogined)
                LoginHelper.Login();
            else
                this.setMenu.IsOpen = true;
        }

        /// <summary>
        /// 显示账户信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuAccount_Click(object sender, RoutedEventArgs e)
        {
            if (AppClient.User.IsLogined)
                UserAccountDialog.Current.ShowDialog();
        }
        private void menuExit_Click(object sender, RoutedEventArgs e)
        {
            // The menu is closed only if logout actually leaves the user logged out.
            LoginHelper.Logout();
            if (!AppClient.User.IsLogined
          && this.setMenu.IsOpen)
                this.setMenu.IsOpen = false;
        }
        #endregion

        #region 加密文件
        private void btnEncrypt2_Click(object sender, RoutedEventArgs e)
        {
            // Encrypts the view package; a login is offered once, and encryption starts only when
            // the user is logged in.
            if (string.IsNullOrWhiteSpace(this.FilesPath))
            {
                AppClient.ShowMsg("请选择投标文件!");
                return;
            }
            if (!AppClient.User.IsLogined)
                LoginHelper.Login();
            if (AppClient.User.IsLogined)
                FileTool.InitEcryptPage(this.FilesPath);
        }

        #endregion

        #region 显示导航
        //显示导航设置和不显示导航
        public void ShowDaohang(bool isShow)
        {
            // True shows the editor and the file buttons, with the hidden-evaluation import button
            // only for a sealed-bid edit package. False hides the editor, New/Open and Save As,
            // while Save stays visible.
            if (isShow)
            {
                bidEditor.Visibility = Visibility.Visible;
                NewAdd.Visibility = Visibility.Visible;
                DaKaiFile.Visibility = Visibility.Visible;
                SaveFile.Visibility = Visibility.Visible;
                SaveAsFile.Visibility = Visibility.Visible;

                if (DocumentHelper.IsSealedBid(currentPath))
                {
                    DataImportHiddenEval.Visibility = Visibility.Visible;
                }
                else
                {
                    DataImportHiddenEval.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                bidEditor.Visibility = Visibility.Hidden;
                NewAdd.Visibility = Visibility.Collapsed;
                DaKaiFile.Visibility = Visibility.Collapsed;
                SaveFile.Visibility = Visibility.Visible;
                SaveAsFile.Visibility = Visibility.Hidden;
            }
        }
        #endregion

        #region 文件同步
        //文件更新
        private void TereeFile_Click(object sender, RoutedEventArgs e)
        {
            DZStencilUpdate();
        }
        private void DZStencilUpdate()
        {

            // Looks in the fileupdat folder beside the executable for a package with the same
            // tenderfilever as the edit package and a method number at least as high, and applies
            // the first such package through BillsConnectHelper.UpdateFile.
            bool IsUpdate = false;
            string UpDatemessage = string.Empty;
            if (!File.Exists(this.currentPath))
            {
                AppClient.ShowMsg(Window.GetWindow(this), "没有打开投标文件！", "提示", MessageBoxButton.OK);
                return;
            }

            string TPVer = string.Empty;
            string MethodNumber = string.Empty;
            //获取到范本的版本信息
            using (ZipFileHelper helper = new ZipFileHelper(currentPath))
            {
                // Method numbers are compared as integers after removing dots: 1.2 becomes 12 and
                // 1.3 becomes 13, so a stencil with 1.3 updates a file with 1.2. A text that does
                // not parse counts as 0.
                MethodNumber = helper.ExtractTxtFileToString("methodnumber").Replace(".", "");
                TPVer = helper.ExtractTxtFileToString("tenderfilever");
            }
            //范本升级包文件路径
            string fileUpgradPackagePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fileupdat");

            //获取到所有通过升级包生成的文件
            string[] update = Directory.GetFiles(fileUpgradPackagePath);
            foreach (string bidFile in update)
            {
                using (ZipFileHelper helper = new ZipFileHelper(bidFile))
                {
                    string VerCode = helper.ExtractTxtFileToString("tenderfilever");
                    if (VerCode.Equals(TPVer))    //比较给定的投标文件和升级包生成的文件是否是统一范本的升级包。
                    {
                        string methodStencil = helper.ExtractTxtFileToString("methodnumber").Replace(".", "");


                        int fileMethodNo = 0; int stencilMethodNo = 0;
                        int.TryParse(MethodNumber, out fileMethodNo);
                        int.TryParse(methodStencil, out stencilMethodNo);
                        if (stencilMethodNo >= fileMethodNo)//如果给定的模版号不小于投标文件的模板号，则执行更新操作
                        {
                            try
                            {
                                IsUpdate = BillsConnectHelper.UpdateFile(currentPath, bidFile);
                                // The loop stops after the first update call that does not throw,
                                // whatever it returned; an exception shows its message and the
                                // next package is tried.
                                break;
                            }
                            catch (Exception ex)
                            {
                                AppClient.ShowMsg(Window.GetWindow(this), ex.Message, "提示", MessageBoxButton.OK);

                            }
                        }
                        else
                        {
                            // Set when a same-version stencil is older; if no package matches at
                            // all, the final message is an empty string.
                            UpDatemessage = "当前投标文件已是最新!";
                        }
                    }
                }
            }


            // On success the edit package is reopened so the editor shows the updated content, and
            // old check results are closed.
            if (IsUpdate)
            {
                AppClient.ShowMsg(Window.GetWindow(this), "投标文件同步成功！", "提示", MessageBoxButton.OK);
                if (!string.IsNullOrWhiteSpace(this.currentPath))
                {
                    this.OpenFile(this.currentPath);
                    this.CloseCheckList();
                }
            }
            else
                AppClient.ShowMsg(UpDatemessage);
        }
        /// <summary>
        /// Address type read from the package's areaCode entry by OpenBidFile and
        /// UpdateTenderFileOpen; the last package read decides it.
        /// </summary>
        public FileAddressType _fileAddressType { get; private set; }
        /// <summary>
        /// 打开投标文件时，将投标文件更新到最新的范本
        /// </summary>
        /// <param name="filePath"></param>
        public void UpdateTenderFileOpen(string filePath)
        {
            // Silent update on open: it returns without a message at each stop (non-template,
            // unsupported version, equal release, missing update package, cancelled chapter
            // choice). currentPath is set first, even when the file does not exist.
            currentPath = filePath;
            if (File.Exists(this.currentPath) == false)
            {
                AppClient.ShowMsg(Window.GetWindow(this), "未打开投标文件！", "提示", MessageBoxButton.OK);
                return;
            }
            //获取版本信息
            using (ZipFileHelper zipHelper = new ZipFileHelper(currentPath))
            {

                if (zipHelper.ExtractTxtFileToString("filetype").Contains("feifanben"))
                {
                    return;
                }
                string tenderFileVer = zipHelper.ExtractTxtFileToString("tenderfilever");
                if (tenderFileVer != null)
                {
                    string areaCode = zipHelper.ExtractTxtFileToString("areaCode");
                    if (string.IsNullOrWhiteSpace(areaCode))
                        _fileAddressType = FileAddressType.Note;
                    else
                        _fileAddressType = (FileAddressType)Enum.Parse(typeof(FileAddressType), areaCode);
                }
                // BillsConnectHelper.isUpdate decides from tenderfilever whether the template
                // supports updating.
                if (!BillsConnectHelper.isUpdate(tenderFileVer))
                {
                    return;
                }

            }

            // The update source is tb.bid in the ImagesA folder next to the executable.
            String AppUpTBfile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ImagesA/tb.bid");
            string relestr = string.Empty;

            using (ZipFileHelper zipHelper = new ZipFileHelper(currentPath))
            {
                if (zipHelper.IsExistsFile("release"))
                {
                    relestr = zipHelper.ExtractTxtFileToString("release");
                }
                else
                    relestr = null;
            }
            //如果版本相同，则不用更新
            if (!string.IsNullOrWhiteSpace(relestr))
            {
                // When the package has a non-blank release entry, an equal release in tb.bid ends
                // the update, and so does a tb.bid without one. A package with no release entry
                // always proceeds.
                using (ZipFileHelper zipHelper = new ZipFileHelper(AppUpTBfile))
                {
                    if (zipHelper.IsExistsFile("release"))
                    {
                        string relestr1 = zipHelper.ExtractTxtFileToString("release");
                        if (relestr.Equals(relestr1))
                        {
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }

                }
            }
            // The package is read again to choose the update kind. With mainall.xml it is fileType
            // 1 and main.xml must exist, else the file is reported broken. updataChapterType is 1
            // when only the first of the two named .docx entries appears in main.xml, 2 when only
            // the second does, and 0 when both or neither do.
            int fileType = 0;
            int updataChapterType = 0;
            using (ZipFileHelper zipHelper = new ZipFileHelper(currentPath))
            {
                if (zipHelper.ExtractTxtFileToString("filetype").Contains("feifanben"))
                {
                    return;
                }
                string tenderFileVer = zipHelper.ExtractTxtFileToString("tenderfilever");
                if (!BillsConnectHelper.isUpdate(tenderFileVer))
                {
                    return;
                }

                if (zipHelper.IsExistsFile("mainall.xml"))
                {
                    fileType = 1;
                    if (zipHelper.IsExistsFile("main.xml"))
                    {
                        string mainString = zipHelper.ExtractTxtFileToString("main.xml");
                        if (mainString.Contains("82A88E9C-F728-4EE6-9371-9C06233A0914.docx")) updataChapterType = 1;
                        if (mainString.Contains("BBA38EDD-F5A0-488A-93CD-B04B3114D546.docx")) updataChapterType = 2;
                        if (mainString.Contains("BBA38EDD-F5A0-488A-93CD-B04B3114D546.docx") && mainString.Contains("82A88E9C-F728-4EE6-9371-9C06233A0914.docx")) updataChapterType = 0;
                    }
                    else
                    {
                        AppClient.ShowMsg(Window.GetWindow(this), "投标文件损坏！", "提示", MessageBoxButton.OK);
                        return;
                    }
                }
                else fileType = 0;

            }
            string AppUpBFile = string.Empty;

            if (fileType == 1)
            {
                if (!File.Exists(AppUpTBfile))
                {
                    return;
                }
                BillsConnectHelper.UpdateTBFile(currentPath, AppUpTBfile, updataChapterType);
            }
            else if (fileType == 0)
            {
                AppUpBFile = AppUpTBfile;
                if (!File.Exists(AppUpBFile))
                {
                    return;
                }
                // For fileType 0, when tb.bid has mainall.xml the user picks chapters first;
                // cancelling stops before anything is written.
                bool sourceHasMainAll = false;
                using (ZipFileHelper newZipfile = new ZipFileHelper(AppUpBFile))
                {
                    if (newZipfile.IsExistsFile("mainall.xml"))
                    {
                        sourceHasMainAll = true;
                    }
                }
                SelectChaptersWindow cw = null;
                if (sourceHasMainAll)
                {
                    cw = new SelectChaptersWindow(AppUpBFile);
                    cw.Owner = Window.GetWindow(this);
                    cw.ShowDialog();
                    if (cw.isOK == false) return;
                }

                // After the update, the chapter choice from the dialog is written into the package
                // as main.xml.
                BillsConnectHelper.UpdateTBFile(currentPath, AppUpBFile, fileType);

                if (sourceHasMainAll)
                {
                    MemoryStream ms = new MemoryStream();
                    cw.xmlDocument.Save(ms);
                    ms.Position = 0;
                    using (ZipFileHelper zipHelper = new ZipFileHelper(currentPath))
                    {
                        zipHelper.SaveStreamtoZipFile("main.xml", ms);
                    }
                    ms.Dispose();
                }

            }
        }

        /// <summary>
        /// Interactive form of UpdateTenderFileOpen: the same checks and update steps, with each
        /// stop and success reported by a message, a confirmation before updating, and a reopen of
        /// the edit package at the end.
        /// </summary>
        private void UpdateTenderFile()
        {
            if (File.Exists(this.currentPath) == false)
            {
                AppClient.ShowMsg(Window.GetWindow(this), "未打开投标文件！", "提示", MessageBoxButton.OK);
                return;
            }
            //获取版本信息
            using (ZipFileHelper zipHelper = new ZipFileHelper(currentPath))
            {
                if (zipHelper.ExtractTxtFileToString("filetype").Contains("feifanben"))
                {
                    AppClient.ShowMsg(Window.GetWindow(this), "非范本不能更新投标文件！", "提示", MessageBoxButton.OK);
                    return;
                }
                string tenderFileVer = zipHelper.ExtractTxtFileToString("tenderfilever");
                if (!BillsConnectHelper.isUpdate(tenderFileVer))
                {
                    AppClient.ShowMsg(Window.GetWindow(this), "当前范本暂不支持更新投标文件！", "提示", MessageBoxButton.OK);
                    return;
                }

            }

            if (AppClient.ShowMsg(Window.GetWindow(this), "当前范本暂不支持更新投标文件！", "提示", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {

                String AppUpTBfile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ImagesA/tb.bid");
                string relestr = string.Empty;

                using (ZipFileHelper zipHelper = new ZipFileHelper(currentPath))
                {
                    if (zipHelper.IsExistsFile("release"))
                    {
                        relestr = zipHelper.ExtractTxtFileToString("release");
                    }
                    else
                        relestr = null;
                }
                //如果版本相同，则不用更新
                if (!string.IsNullOrWhiteSpace(relestr))
                {
                    using (ZipFileHelper zipHelper = new ZipFileHelper(AppUpTBfile))
                    {
                        if (zipHelper.IsExistsFile("release"))
                        {
                            string relestr1 = zipHelper.ExtractTxtFileToString("release");
                            if (relestr.Equals(relestr1))
                            {
                                AppClient.ShowMsg(Window.GetWindow(this), "当前已是最新版本！", "提示", MessageBoxButton.OK);
                                return;
                            }
                        }
                        else
                        {
                            AppClient.ShowMsg(Window.GetWindow(this), "未能获取版本号!更新失败!！", "提示", MessageBoxButton.OK);
                            return;
                        }

                    }
                }



                int fileType = 0;
                int updataChapterType = 0;
                using (ZipFileHelper zipHelper = new ZipFileHelper(currentPath))
                {
                    if (zipHelper.ExtractTxtFileToString("filetype").Contains("feifanben"))
                    {
                        AppClient.ShowMsg(Window.GetWindow(this), "非范本不能更新投标文件！", "提示", MessageBoxButton.OK);
                        return;
                    }
                    string tenderFileVer = zipHelper.ExtractTxtFileToString("tenderfilever");
                    if (!BillsConnectHelper.isUpdate(tenderFileVer))
                    {
                        AppClient.ShowMsg(Window.GetWindow(this), "当前范本暂不支持更新投标文件！", "提示", MessageBoxButton.OK);
                        return;
                    }

                    if (zipHelper.IsExistsFile("mainall.xml"))
                    {
                        fileType = 1;
                        if (zipHelper.IsExistsFile("main.xml"))
                        {
                            string mainString = zipHelper.ExtractTxtFileToString("main.xml");
                            if (mainString.Contains("82A88E9C-F728-4EE6-9371-9C06233A0914.docx")) updataChapterType = 1;
                            if (mainString.Contains("BBA38EDD-F5A0-488A-93CD-B04B3114D546.docx")) updataChapterType = 2;
                            if (mainString.Contains("BBA38EDD-F5A0-488A-93CD-B04B3114D546.docx") && mainString.Contains("82A88E9C-F728-4EE6-9371-9C06233A0914.docx")) updataChapterType = 0;
                        }
                        else
                        {
                            AppClient.ShowMsg(Window.GetWindow(this), "投标文件损坏！", "提示", MessageBoxButton.OK);
                            return;
                        }
                    }
                    else fileType = 0;

                }
                string AppUpBFile = string.Empty;
                // fileType 1 passes updataChapterType to UpdateTBFile, while fileType 0 passes
                // fileType itself, which is 0.
                if (fileType == 1)
                {
                    if (!File.Exists(AppUpTBfile))
                    {
                        AppClient.ShowMsg(Window.GetWindow(this), "未找到最新的投标文件！", "提示", MessageBoxButton.OK);
                        return;
                    }
                    BillsConnectHelper.UpdateTBFile(currentPath, AppUpTBfile, updataChapterType);
                    AppClient.ShowMsg(Window.GetWindow(this), "投标文件更新成功！", "提示", MessageBoxButton.OK);
                }
                else if (fileType == 0)
                {
                    AppUpBFile = AppUpTBfile;
                    if (!File.Exists(AppUpBFile))
                    {
                        AppClient.ShowMsg(Window.GetWindow(this), "未找到最新的投标文件！", "提示", MessageBoxButton.OK);
                        return;
                    }
                    bool sourceHasMainAll = false;
                    using (ZipFileHelper newZipfile = new ZipFileHelper(AppUpBFile))
                    {
                        if (newZipfile.IsExistsFile("mainall.xml"))
                        {
                            sourceHasMainAll = true;
                        }
                    }
                    SelectChaptersWindow cw = null;
                    if (sourceHasMainAll)
                    {
                        cw = new SelectChaptersWindow(AppUpBFile);
                        cw.Owner = Window.GetWindow(this);
                        cw.ShowDialog();
                        if (cw.isOK == false) return;
                    }

                    BillsConnectHelper.UpdateTBFile(currentPath, AppUpBFile, fileType);

                    if (sourceHasMainAll)
                    {
                        MemoryStream ms = new MemoryStream();
                        cw.xmlDocument.Save(ms);
                        ms.Position = 0;
                        using (ZipFileHelper zipHelper = new ZipFileHelper(currentPath))
                        {
                            zipHelper.SaveStreamtoZipFile("main.xml", ms);
                        }
                        ms.Dispose();
                    }
                    AppClient.ShowMsg(Window.GetWindow(this), "投标文件更新成功！", "提示", MessageBoxButton.OK);
                }
                // Reopening reloads the updated package into the editor and closes stale check
                // results.
                if (!string.IsNullOrWhiteSpace(this.currentPath))
                {
                    this.OpenFile(this.currentPath);
                    this.CloseCheckList();
                }
            }
        }
        #endregion

        #region 帮助
        /// <summary>
        /// 帮助按钮触发事件
        /// 直接打开文件，不用再查找，方便用户操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonHelp_Click(object sender, MouseButtonEventArgs e)
        {
            HelpAndFileWndHelper.ShowHelpWnd(Window.GetWindow(this));

        }

        private void ButtonHelpDownload_Click(object sender, MouseButtonEventArgs e)
        {

            HelpDownload();

        }
        public static void HelpDownload()
        {
            // Copies help2.doc from the application folder to the chosen path, overwriting it; a
            // copy error is shown as a message.
            string helpFileName = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "help2.doc");
            string fileName = FileDialogHelper.SaveFileFromDialog("doc files (*.doc)|*.doc", "另存投标人须知", "投标人须知.doc");
            if (!string.IsNullOrEmpty(fileName))
            {
                try
                {
                    System.IO.File.Copy(helpFileName, fileName, true);
                }
                catch (Exception ee)
                {
                    AppClient.ShowMsg(ee.Message);
                }
            }
        }
        #endregion

        #region 对当前文件进行签章
        #region 文件对用户进行签章
        private void btnSignSeal_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(currentPath))
            {
                AppClient.ShowMsg(Window.GetWindow(this), "请选择投标文件！", "提示", MessageBoxButton.OK);
                return;
            }
            try
            {
                // Sealing needs an edit package and an OK on the warning that the sealed file can
                // no longer be edited.
                if (AppClient.ShowMsg(Window.GetWindow(this), "签章后文件自动保存，并且撤销签章前，文件将不能再次修改！\r\n是否继续？", "签章提示", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                    return;

                // The letter data is written before sealing, not in the background, so the seal covers it.
                this.bidEditor.SavePackage();
                SaveLetter(this.currentPath);

                // When sealing succeeds the editor is closed and the package reopens read-only in
                // the view tab; currentPath is then cleared so edit handlers no longer act on the
                // sealed file. A failure anywhere shows the exception message.
                if (SignSeals(this.currentPath))
                {
                    this.bidEditor.CloseFile();
                    this.tabControl.SelectedIndex = 2;//签章完成关闭编辑器
                    OpenBidFileView(this.currentPath, EnumFileType.TendererFile);
                    this.currentPath = string.Empty;
                }
            }
            catch (Exception xex)
            {
                AppClient.ShowMsg(xex.Message, "用户提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
        /// <summary>
        /// Disables every toolBar1 button except the five named ones, the same set that OpenBidFile
        /// enables.
        /// </summary>
        private void SetButtonStatus()
        {
            foreach (var item in this.toolBar1.Items)
            {
                if (item is Button)
                {
                    var button = item as Button;
                    if (button.Name != "NewAdd" && button.Name != "DaKaiFile" && button.Name != "ExportWord" && button.Name != "Encrypt" && button.Name != "btnSignSeal")
                    {
                        button.IsEnabled = false;
                    }
                }
            }
        }
        //保存后台处理新线程
        private void SaveFileAndLetter(string package)
        {
            // The editor is saved on the calling thread before the worker starts; only the letter
            // summary is written in the background.
            this.bidEditor.SavePackage();

            GridBusy.Visibility = Visibility.Visible;
            // This method returns as soon as the worker is started. Callers that continue right
            // away, such as closing the editor, run while the letter data may still be
            // being written.
            using (BackgroundWorker bg = new BackgroundWorker())
            {
                bg.DoWork += (dw, de) =>
                {
                    SaveLetter(package);
                };
                bg.RunWorkerCompleted += Bg_RunWorkerCompleted;
                bg.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Completion handler for SaveFileAndLetter: hides the busy overlay and shows any error
        /// raised by SaveLetter.
        /// </summary>
        private void Bg_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            GridBusy.Visibility = Visibility.Collapsed;
            if (e.Error != null)
            {
                AppClient.ShowMsg(e.Error.Message ?? "", "保存失败", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// 根据是投标函保存某些原素，如投标价等
        /// </summary>
        /// <param name="package"></param>
        #region 保存投标函价格
        private decimal GetDecimalPrice(XmlDocument xdoc, string priceStor)
        {
            // Reads the quote of the bid letter for store code 01 and parses it as decimal. An
            // empty text gives 0, and a non-numeric one throws with the text quoted.
            string path = "";
            switch (priceStor)
            {
                case "01":
                    path = "/TENDERER_DOCUMENT/T_D_FJS_BIDLETTER/QUOTE";
                    break;
                default: break;
            }
            String tbPrice = EvalDataHelper.GetPathInerText(xdoc, path);

            if (!string.IsNullOrEmpty(tbPrice))
            {
                decimal price;
                if (!decimal.TryParse(tbPrice, out price))
                {
                    throw new Exception("“" + tbPrice + "”不是有效数字！");
                }
                return price;
            }
            else
                return 0;
        }

        /// <summary>
        /// Returns the quote text unparsed, for the other-type price form.
        /// </summary>
        private string GetOtherTypePrice(XmlDocument xdoc, string priceStor)
        {
            string path = "";
            switch (priceStor)
            {
                case "01":
                    path = "/TENDERER_DOCUMENT/T_D_FJS_BIDLETTER/QUOTE";
                    break;
                default: break;
            }
            return EvalDataHelper.GetPathInerText(xdoc, path);
        }



        /// <summary>
        /// Returns the amount-in-words text for store code 01.
        /// </summary>
        private string GetCapitalizationPrice(XmlDocument xdoc, string priceStor)
        {
            string path = "";
            switch (priceStor)
            {
                case "01":
                    path = "/TENDERER_DOCUMENT/T_D_FJS_BIDLETTER/QUOTECAPITAL";
                    break;
                default: break;
            }
            return EvalDataHelper.GetPathInerText(xdoc, path);
        }


        /// <summary>
        /// Builds one price detail for a price type: 01 takes amount, words and unit 0; 02 stores
        /// the amount as a negative percentage, so 5 becomes 5 / 100 × −1 = −0.05; 03 stays empty;
        /// 04 copies fixed unit prices; 10 keeps the text.
        /// </summary>
        private 投标报价明细 ConvertFixedPrice(XmlDocument dataXml, string priceType, string priceStor)
        {
            投标报价明细 baojia = new 投标报价明细();

            switch (priceType)
            {
                case "01":
                    baojia.投标报价单位 = 0;
                    baojia.投标报价小写 = this.GetDecimalPrice(dataXml, priceStor);
                    baojia.投标报价大写 = this.GetCapitalizationPrice(dataXml, priceStor);
                    break;
                case "02":
                    baojia.投标报价小写 = this.GetDecimalPrice(dataXml, priceStor) / 100m * (-1m);
                    break;
                case "03":
                    break;
                case "04":
                    //获取单价数据
                    var fixedUnitPriceStorages = DocumentHelper.GetFixedUnitPrices(this.bidEditor.PackagePath);
                    // For store 01 the first fixed unit price is used; for any other store, the
                    // one whose BidPriceType equals the code. SingleOrDefault throws when more
                    // than one matches.
                    FixedUnitPrice storage = null;
                    //单价形式序号为01时，表示全部输入，固定单价数据只有一个
                    if (priceStor == "01")
                    {
                        storage = fixedUnitPriceStorages.FirstOrDefault();
                    }
                    else
                    {
                        //处理其它投标报价形式
                        storage = fixedUnitPriceStorages.SingleOrDefault(item => item.BidPriceType == priceStor);
                    }
                    //将明细记录放入到投标报价明细中
                    if (storage != null)
                    {
                        baojia.固定单价汇总 = new List<固定单价明细>();
                        baojia.固定单价汇总.AddRange(EvalDataHelper.GetDetail(storage));
                    }

                    break;
                case "10":

                    baojia.其它类型报价 = this.GetOtherTypePrice(dataXml, priceStor);
                    break;
                default: break;
            }

            return baojia;

        }

        /// <summary>
        /// Builds the 投标工程 summary from the package's base info, the machine's hardware
        /// identifiers, the tenderer phone and the letter data in data.xml, and stores it as
        /// Tenderer_Project.xml in the same package.
        /// </summary>
        private void SaveTbidProject(string package)
        {
            投标工程 tenderProject = new 投标工程();

            var fileInfo = DocumentHelper.GetTendererFileBaseInfo(package);

            tenderProject.招标项目名称 = fileInfo.ProjectName;
            tenderProject.标段名称 = fileInfo.ChapterName;

            tenderProject.投标人名称 = fileInfo.TendererName;

            tenderProject.投标文件创建方式 = 0;

            BidLibrary.ManagementHelper managementHelper = new BidLibrary.ManagementHelper();
            tenderProject.系统信息 = new 系统信息()
            {
                硬件信息 = new 系统信息硬件信息()
                {
                    CPU编号 = managementHelper.CpuID,
                    硬盘编号 = managementHelper.DiskID,
                    IP地址 = managementHelper.IPAddress,
                    MAC地址 = managementHelper.MacAddress
                }
            };

            tenderProject.联系电话 = DocumentHelper.GetTendererTel(package);

            tenderProject.投标函 = new 投标工程投标函();
            int bidFormType = 0;
            bool isDoubleEnvelope = false;
            评标办法 tenderDoc = null;
            // Only Data evaluation mode reads the evaluation method. Otherwise the price form is
            // 0, there is one envelope and tenderDoc stays null, which IniteTbidPrice accepts
            // because it reads the method only in Data mode.
            BidEvaluationMode evaluationMode = DocumentHelper.GetEvaluationMode(package);
            if (evaluationMode == BidEvaluationMode.Data)
            {
                tenderDoc = DocumentHelper.GetEvalMethod(package);
                bidFormType = tenderDoc.评标参数.报价形式;
                isDoubleEnvelope = tenderDoc.是否采用双信封报价;
            }

            using (ZipFileHelper zipHelper = new ZipFileHelper(package))
            {

                XmlDocument xdom = new XmlDocument();
                using (var stream = zipHelper.GetStreamByFileName("data.xml"))
                {
                    xdom.Load(stream);
                }


                tenderProject.投标函 = new 投标工程投标函();


                tenderProject.投标函.投标函明细 = new List<投标工程投标函投标函明细>();
                投标工程投标函投标函明细 letter1 = new 投标工程投标函投标函明细();
                tenderProject.投标函.投标函明细.Add(letter1);
                letter1.投标函类型 = 0;
                letter1.报价形式 = bidFormType;

                // With double envelopes there are two letters, types 1 and 2, and the prices go on
                // the second; with one envelope the single letter (type 0) gets them. Duration,
                // quality and project leader always go on the first letter.
                if (isDoubleEnvelope)
                {
                    tenderProject.投标函.是否采用双信封投标 = true;
                    letter1.投标函类型 = 1;
                    投标工程投标函投标函明细 letter2 = new 投标工程投标函投标函明细();
                    tenderProject.投标函.投标函明细.Add(letter2);
                    letter2.投标函类型 = 2;

                    letter2.报价形式 = bidFormType;


                    IniteTbidPrice(evaluationMode, tenderDoc, zipHelper, xdom, letter2);
                }
                else
                {
                    IniteTbidPrice(evaluationMode, tenderDoc, zipHelper, xdom, letter1);
                }


                string TenderDuration = EvalDataHelper.GetPathInerText(xdom, "/TENDERER_DOCUMENT/T_D_FJS_BIDLETTER/DURATION");
                letter1.投标工期 = TenderDuration;
                letter1.质量目标 = EvalDataHelper.GetPathInerText(xdom, "/TENDERER_DOCUMENT/T_D_FJS_BIDLETTER/QUALITY");

                letter1.项目负责人 = EvalDataHelper.GetPathInerText(xdom, "/TENDERER_DOCUMENT/T_D_FJS_BIDLETTER/PROJECTLEADER");
                letter1.报价形式 = bidFormType;

                string xml = BidLibrary.SerializeHelper.SaveXmlFromObj(tenderProject);
                zipHelper.SaveStringToFile("Tenderer_Project.xml", xml);
            }
        }

        /// <summary>
        /// Fills the letter's price list. Price form 0 (non-Data mode or form 0) yields one
        /// category 01 entry; otherwise there is one entry per 报价汇总 row of the evaluation method.
        /// In Data mode the first row's way seeds priceStor, and First throws when that list is
        /// empty.
        /// </summary>
        private static void IniteTbidPrice(BidEvaluationMode evaluationMode, 评标办法 evalMethodData, ZipFileHelper zipHelper, XmlDocument xdoc, 投标工程投标函投标函明细 letter)
        {
            letter.投标报价汇总 = new List<投标报价明细>();
            int priceType = 0;
            string priceStor = "01";
            if (evaluationMode == BidEvaluationMode.Data)
            {
                priceType = evalMethodData.评标参数.报价形式;
                报价明细 firstEntry = evalMethodData.评标参数.报价汇总.First();
                priceStor = firstEntry.投标报价方式;
            }

            if (priceType == 0)
            {
                投标报价明细 bd = new 投标报价明细();
                letter.投标报价汇总.Add(bd);
                bd.报价类别 = "01";
                bd.投标报价方式 = priceStor;

                // The category sub-element is tried first, then the plain QUOTE and QUOTECAPITAL
                // elements. A text that fails to parse leaves the price at 0.
                string comTbPrice = EvalDataHelper.GetPathInerText(xdoc, "/TENDERER_DOCUMENT/T_D_FJS_BIDLETTER/QUOTE/" + bd.报价类别);
                string comCapPrice = EvalDataHelper.GetPathInerText(xdoc, "/TENDERER_DOCUMENT/T_D_FJS_BIDLETTER/QUOTECAPITAL/" + bd.报价类别);
                if (string.IsNullOrEmpty(comTbPrice))
                {
                    comTbPrice = EvalDataHelper.GetPathInerText(xdoc, "/TENDERER_DOCUMENT/T_D_FJS_BIDLETTER/QUOTE");
                }
                if (string.IsNullOrEmpty(comCapPrice))
                {
                    comCapPrice = EvalDataHelper.GetPathInerText(xdoc, "/TENDERER_DOCUMENT/T_D_FJS_BIDLETTER/QUOTECAPITAL");
                }
                // Way 10 keeps the raw text. Way 02 stores −price/100 and 05 stores price/100, so
                // a quote of 3 gives −0.03 and 0.03; way 01 also sets unit 0.
                if (bd.投标报价方式 == "10")//其它类型报价直接输出文本
                {
                    bd.其它类型报价 = comTbPrice;
                }
                else
                {
                    decimal price = 0;
                    if (!String.IsNullOrEmpty(comTbPrice))
                    {
                        decimal.TryParse(comTbPrice, out price);
                    }
                    bd.投标报价大写 = comCapPrice;
                    bd.投标报价小写 = price;
                    if (bd.投标报价方式 == "02")
                    {
                        bd.投标报价小写 = -(price / 100);
                    }
                    if (bd.投标报价方式 == "01")
                    {
                        bd.投标报价单位 = 0;
                    }
                    if (bd.投标报价方式 == "05")
                    {
                        bd.投标报价小写 = (price / 100);
                    }
                }
                return;
            }

            foreach (var one in evalMethodData.评标参数.报价汇总)
            {
                投标报价明细 bd = new 投标报价明细();
                letter.投标报价汇总.Add(bd);
                bd.报价类别 = one.报价类别;
                bd.投标报价方式 = one.投标报价方式;
                // Ways 01, 02 and 05 read only the category sub-element, with the same scaling as
                // above; way 04 reads the category's fixed unit prices from Fixed_Unit_Price.xml;
                // other ways leave the entry without a price.
                if (bd.投标报价方式 == "01" || bd.投标报价方式 == "02" || bd.投标报价方式 == "05")
                {
                    string tbPrice = EvalDataHelper.GetPathInerText(xdoc, "/TENDERER_DOCUMENT/T_D_FJS_BIDLETTER/QUOTE/" + bd.报价类别);
                    decimal price = 0;
                    if (!String.IsNullOrEmpty(tbPrice))
                    {
                        decimal.TryParse(tbPrice, out price);
                    }
                    bd.投标报价小写 = price;
                    if (bd.投标报价方式 == "01") bd.投标报价单位 = 0;
                    if (bd.投标报价方式 == "02")
                    {
                        bd.投标报价小写 = -(price / 100m);
                    }
                    if (bd.投标报价方式 == "05")
                    {
                        bd.投标报价小写 = (price / 100m);
                    }
                }
                if (bd.投标报价方式 == "04")
                {
                    string fileDatas = zipHelper.ExtractTxtFileToString("Fixed_Unit_Price.xml");
                    FixedUnitPriceCollection fileData = BidLibrary.SerializeHelper.DeserializeFormString<FixedUnitPriceCollection>(fileDatas);
                    bd.固定单价汇总 = new List<固定单价明细>();
                    bd.固定单价汇总.AddRange(EvalDataHelper.GetUnitPriceFromFileData(fileData, bd.报价类别));
                }
            }
        }
        #endregion
        private void SaveLetter(string package)
        {
            // The letter data is the serialized project summary built by SaveTbidProject.
            SaveTbidProject(package);
        }
        #endregion
        #region CA认证签章
        private bool SignSeals(String filename)
        {
            // Sealing is always done as tenderer; SetSeal updates sType by reference, and later
            // image reloads use that type.
            uType = UserType.Tenderer;
            var fileOperate = new SignFiles();
            return fileOperate.SetSeal(filename, uType, ref sType);
        }

        //查看界面签章
        private void btnSignSeal1_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(this.FilesPath))
            {
                AppClient.ShowMsg("请选择投标文件!");
                return;
            }
            string fileExtension = Path.GetExtension(this.FilesPath);
            // .bid files are sealed as a package. Extracted PDFs are signed in the viewer at the
            // Braridor_Tenderer_Signature_Flag text marker. Any nonzero result is an error code.
            if (fileExtension == ".bid")
            {
                // On success the view's seal spans for this package reload their images.
                if (SignSeals(this.bidViewEditor.PackagePath))
                {
                    LoadViewImages(this.bidViewEditor.PackagePath);
                }
            }
            else
            {
                if (AppClient.ShowMsg("您正在进行一键签章操作，是否继续？", "用户提示", true) == MessageBoxResult.No)
                    return;
                int result = pdfAx.XSFindTxtAddSignature3("Braridor_Tenderer_Signature_Flag", 1, "", 3, 0);
                if (result != 0)
                    AppClient.ShowMsg(string.Format("签章失败。错误代码：{0}", result));
            }
        }

        //清除签章
        private void btnResetSignSeal_Click(object sender, RoutedEventArgs e)
        {
            // For .bid the seals are deleted from the package and, on success, each span in the
            // view drops the images for the returned certificate subject. .zbid and .tbid return
            // here without action; other extensions get a message.
            if (string.IsNullOrWhiteSpace(this.FilesPath))
            {
                AppClient.ShowMsg("请选择投标文件!");
                return;
            }
            if (AppClient.ShowMsg("您正在进行清除签章操作，是否继续？", "用户提示", true) == MessageBoxResult.No)
                return;
            string fileExtension = Path.GetExtension(this.FilesPath);
            if (string.Compare(fileExtension, ".bid", true) == 0)
            {
                SignFiles fileOperate = new SignFiles();
                ReturnValues returnValues = fileOperate.DeleteSeal(this.FilesPath, "");
                string subject = returnValues.CertSubject;
                bool isNone = returnValues.IsNone;
                if (returnValues.IsSuccess)
                {
                    List<SignSealSpan> spanList = (List<SignSealSpan>)BorderViewduan.Tag;
                    if (spanList == null)
                    {
                        return;
                    }
                    foreach (SignSealSpan span in spanList)
                    {
                        span.DeleteImages(subject, isNone);
                    }
                }
            }
            else
            {
                if (string.Compare(fileExtension, ".zbid", true) == 0 || string.Compare(fileExtension, ".tbid", true) == 0)
                {
                    return;
                }
                AppClient.ShowMsg("未知文件格式！");
            }
        }
        #endregion
        #endregion

        #region 查看投标书
        //查看投标书
        private void OpenViewer(string filePath)
        {
            // Shows a .bid in the viewer and makes it the view package.
            this.BidFileViewOpen(filePath);
            this.lblPath.Text = filePath;
            filesPath = filePath;
        }
        #endregion

        #region 属性
        public string CurrentPath
        {
            get { return currentPath; }
            set { currentPath = value; }
        }

        public string FilesPath
        {
            get { return filesPath; }
            set { filesPath = value; }
        }

        public string userType { get; set; }

        public string certSubject { get; set; }

        public Braridor.Doc.SignSeal.Key Key { get; set; }
        #endregion

        #region 生成投标文件
        /// <summary>
        /// Closes the editor, clears the edit path, hides the editor and asks the helper to collect
        /// memory.
        /// </summary>
        private void CloseEidtFile()
        {
            this.bidEditor.CloseFile();
            this.CurrentPath = string.Empty;
            this.bidEditor.Visibility = Visibility.Hidden;
            BidEditHelper.DoGC();
        }

        private void BtnCreateTBidFile_Click(object sender, RoutedEventArgs e)
        {
            if (AppClient.ShowMsg(Window.GetWindow(this), "请确认投标文件签字盖章内容是否符合招标文件规定的格式要求（可通过附件上传的方式添加到投标文件中）。\r\n 是否继续？", "用户提示", MessageBoxButton.YesNo) == MessageBoxResult.No)
                return;
            if (!string.IsNullOrWhiteSpace(this.CurrentPath))
            {
                if (!AppClient.User.IsLogined)
                    LoginHelper.Login();
                if (AppClient.User.IsLogined)
                {
                    // packagePath is captured here because CloseEidtFile clears CurrentPath, while
                    // the creation window still needs the path after the editor is closed.
                    string packagePath = this.CurrentPath;
                    // Common files save through gdCommonFile; bid packages must pass Verify, are
                    // saved with their letter data, and the editor is closed before the creation
                    // window opens.
                    if (DocumentHelper.GetFileCreateMode(this.CurrentPath) == 1)
                    {
                        gdCommonFile.SaveData();
                    }
                    else
                    {
                        if (!Verify(true))
                            return;
                        SaveFileAndLetter(packagePath);
                        CloseEidtFile();
                    }
                    CreateTbidFileWnd createWnd = new CreateTbidFileWnd(packagePath);
                    if (createWnd.ShowDialog() == true)
                    {
                        string tbidFile = createWnd.tbidFile;
                        // An OK result opens the created file as a sealed bid in the view tab.
                        OpenZTBidFileView(tbidFile, EnumFileType.SealedBidFile);
                        this.tabControl.SelectedIndex = 2;
                    }
                }
            }
            else
            {
                AppClient.ShowMsg("请先打开一个工程文件。");
            }
        }

        private void ExportTBidFile_Click(object sender, RoutedEventArgs e)
        {
            if (AppClient.ShowMsg(Window.GetWindow(this), "请确认投标文件签字盖章内容是否符合招标文件规定的格式要求（可通过附件上传的方式添加到投标文件中）。\r\n 是否继续？", "用户提示", MessageBoxButton.YesNo) == MessageBoxResult.No)
                return;
            if (!AppClient.User.IsLogined)
                LoginHelper.Login();
            if (AppClient.User.IsLogined)
            {
                // Same flow as BtnCreateTBidFile_Click, but the window is opened without a package
                // path and memory is collected before the result is shown.
                CreateTbidFileWnd createWnd = new CreateTbidFileWnd();
                if (createWnd.ShowDialog() == true)
                {
                    BidEditHelper.DoGC();
                    string tbidFile = createWnd.tbidFile;
                    this.tabControl.SelectedIndex = 2;
                    OpenZTBidFileView(tbidFile, EnumFileType.SealedBidFile);
                }
            }
        }

        private void SignTBidFile_Click(object sender, RoutedEventArgs e)
        {
            // Opens a chosen .tbid through ViewFile and switches to the view tab.
            string filePath = FileDialogHelper.OpenFileFromDialog("投标文件|*.tbid", "打开文件", null);
            if (string.IsNullOrEmpty(filePath)) return;

            ViewFile(filePath);
            this.tabControl.SelectedIndex = 2;
        }
        #endregion

        #region ILauncherContent
        public LauncherOption LauncherOptions { get; private set; }

        /// <summary>
        /// Launcher contract: the page is its own owner and has no next page.
        /// </summary>
        public FrameworkElement Owner
        {
            get { return this; }
        }

        public FrameworkElement Previous { get; set; }

        public FrameworkElement Next
        {
            get { return null; }
        }

        public event EventHandler GoForward;

        public event EventHandler GoBack;

        public void PreLoad()
        {
        }
        #endregion

        #region 工程基本信息和暗标文件
        /// <summary>
        /// Shows the base info of the view package in a modal window.
        /// </summary>
        private void ToolBaseInfoButton_Click(object sender, RoutedEventArgs e)
        {
            ProjectBaseInfoWnd baseInfoWnd = new ProjectBaseInfoWnd(filesPath);
            baseInfoWnd.Owner = Window.GetWindow(this);
            baseInfoWnd.ShowDialog();
        }

        //导入暗标文件
        private void btnImportBillHiddenEval_Click(object sender, RoutedEventArgs e)
        {
            // Imports a PDF into the edit package as the sealed-bid document entry; an existing
            // one is replaced only after the user confirms.
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "暗标文件*.Pdf|*.pdf";
            dlg.DefaultExt = ".pdf";
            if (dlg.ShowDialog() == true)
            {
                string pdfFile = dlg.FileName;
                using (ZipFileHelper zipHelper = new ZipFileHelper(this.CurrentPath))
                {
                    if (zipHelper.IsExistsFile("Braridor_TendererSealedBidDocument.pdf"))
                    {
                        MessageBoxResult result = AppClient.ShowMsg(Window.GetWindow(this), "已经导入暗标文件，确认要覆盖吗？", "用户确认", true);
                        if (result != MessageBoxResult.Yes)
                            return;
                        zipHelper.RemoveFile("Braridor_TendererSealedBidDocument.pdf");
                    }
                    zipHelper.SaveFiletoZipFile(pdfFile, "Braridor_TendererSealedBidDocument.pdf");
                }
                AppClient.ShowMsg(Window.GetWindow(this), "导入成功！");
            }
        }

        //查看编辑文件中的暗标文件
        private void menuShowHiddenEval_Click(object sender, RoutedEventArgs e)
        {
            // Extracts the edit package's sealed-bid PDF to a temp file and shows it modally.
            using (ZipFileHelper zipHelper = new ZipFileHelper(this.CurrentPath))
            {
                if (!zipHelper.IsExistsFile("Braridor_TendererSealedBidDocument.pdf"))
                {
                    AppClient.ShowMsg(Window.GetWindow(this), "尚未导入暗标文件！");
                    return;
                }
                string tempPdfFile = CacheHelper.GetTempFilePath() + ".pdf";
                zipHelper.ExtractFileToFile("Braridor_TendererSealedBidDocument.pdf", tempPdfFile);
                PdfViewWindow viewWindow = new PdfViewWindow(tempPdfFile);
                viewWindow.Owner = Window.GetWindow(this);
                viewWindow.ShowDialog();
            }
        }

        private void DataImportHiddenEval_Click(object sender, RoutedEventArgs e)
        {
            // Opens the hidden-evaluation menu below its button.
            menuHiddenEval.PlacementTarget = DataImportHiddenEval;
            menuHiddenEval.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            menuHiddenEval.IsOpen = true;
        }

        //查看文件中的暗标文件
        private void btnShowHiddenEval_Click(object sender, RoutedEventArgs e)
        {
            // Same as menuShowHiddenEval_Click, but for the view package.
            using (ZipFileHelper zipHelper = new ZipFileHelper(filesPath))
            {
                if (!zipHelper.IsExistsFile("Braridor_TendererSealedBidDocument.pdf"))
                {
                    AppClient.ShowMsg(Window.GetWindow(this), "尚未导入暗标文件！");
                    return;
                }
                string tempPdfFile = CacheHelper.GetTempFilePath() + ".pdf";
                zipHelper.ExtractFileToFile("Braridor_TendererSealedBidDocument.pdf", tempPdfFile);
                PdfViewWindow viewWindow = new PdfViewWindow(tempPdfFile);
                viewWindow.Owner = Window.GetWindow(this);
                viewWindow.ShowDialog();
            }
        }
        #endregion

    }
}
