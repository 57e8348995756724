/*
 * Shows and edits a package file, a zip that may hold a PDF entry named
 * Braridor_TendererDocument.pdf, alongside data handled by the pagePInfo page. OpenFile copies the
 * package to a temporary working file and extracts the PDF on a background worker, then shows it
 * in the pdfAx viewer. Later edits, such as a replaced PDF or page data, go into the working copy,
 * and saving copies that file back over the package. OpenFile must run before editing or saving,
 * because it is the only place that sets both paths. The new, open and create buttons only raise
 * events for the host to handle.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Braridor.Doc.Editor.HandleFile;
using System.IO;
using Bid.Framework.Xpf;
using Bid.Library;
using Braridor.Doc.FileOperate;


namespace Braridor.Doc.Editor.Controls
{
	/// <summary>
	/// CommonFileContent.xaml 的交互逻辑
	/// </summary>
	public partial class CommonFileContent : UserControlBase
	{
		/// <summary>
		/// These events take no arguments; if no handler is attached, the click does nothing.
		/// </summary>
		public event btnClickedHandler NewFileClicked;

		public event btnClickedHandler OpenFileClicked;

		public event btnClickedHandler CreateTbidClicked;
        
		/// <summary>
		/// _packagePath is the caller's file and is written only on save; _tempPath is the working
		/// copy that receives every edit. Both stay empty until OpenFile runs.
		/// </summary>
		private string _packagePath = "";
		private string _tempPath = "";
        private bool pdfAxIsInitialized = false;

		public CommonFileContent()
		{
			this.InitializeComponent();
        }

        /// <summary>
        /// Runs the viewer setup once per control, on the first OpenFile, so the AfterOpenFile
        /// handler is never attached twice.
        /// </summary>
        private void InitPdfAxControl()
        {
            if (pdfAxIsInitialized)
                return;

            this.pdfAx.AddAboutLicense(BidLicenses.XS_PDF_LicenseCode);

            this.pdfAx.InitSignature2(2);

            this.pdfAx.XS_API_SetLayeoutDesignMode("1");
            this.pdfAx.SetDocumentMode(2);
            // Toolbar buttons are addressed by their index in the viewer.
            this.pdfAx.ShowToolBarButton(0, false);
            this.pdfAx.ShowToolBarButton(1, false);
            this.pdfAx.ShowToolBarButton(2, false);
            this.pdfAx.ShowToolBarButton(42, false);
            this.pdfAx.ShowToolBarButton(37, false);
            this.pdfAx.ShowToolBarButton(35, false);
            this.pdfAx.ShowToolBarButton(28, false);
            this.pdfAx.ShowToolBarButton(33, false);
            this.pdfAx.ShowToolBarButton(34, false);

            this.pdfAx.AfterOpenFile += new EventHandler(pdfAx_AfterOpenFile);
            pdfAxIsInitialized = true;
        }

        /// <summary>
        /// After every file load, the bookmark pane is shown and deleting signatures is allowed.
        /// </summary>
        void pdfAx_AfterOpenFile(object sender, EventArgs e)
        {
            this.pdfAx.ShowBookmark(true);
            this.pdfAx.EnableDeleteSign(true);
        }

		public void OpenFile(string file)
		{
            this.InitPdfAxControl();
            this._packagePath = file;
            // Each open gets a fresh working-copy path, so an earlier working copy is never
            // reused.
            this._tempPath = CacheHelper.GetTempFilePath();

            // The page data loads from the package on the UI thread before the background copy
            // starts.
            this.pagePInfo.LoadData(file);

            var tempPdf = CacheHelper.GetTempFilePath();//临时拆分出来的pdf文件

            var w = new AsyncWorker
            {
                Async = () =>
                {
                    // On the worker, the PDF is extracted from the original package, not from the
                    // copy. If the entry is missing, tempPdf is never created and the viewer is
                    // closed in the callback.
                    File.Copy(this._packagePath, this._tempPath);
                    //拆出来一个pdf
                    using (var z = new ZipFileHelper(this._packagePath))
					{
						if (z.IsExistsFile("Braridor_TendererDocument.pdf"))//有pdf
						{
                            z.ExtractFileToFile("Braridor_TendererDocument.pdf", tempPdf);
						}
					}
                }
            };

            // The viewer is hidden while the worker runs and shown again whatever the outcome.
            this.gdPDFViewer.Visibility = Visibility.Hidden;
            this.mc.RunAsync(w, o =>
            {
                this.gdPDFViewer.Visibility = Visibility.Visible;
                if (o.Status == AsyncWorkerStatus.Completed)
                {
                    if (File.Exists(tempPdf))//有pdf
                    {
                        this.pdfAx.OpenFile(tempPdf, "");
                    }
                    else
                    {//什么也没有
                        this.pdfAx.CloseFile();
                    }
                }
                else
                {
                    AppClient.ShowMsg(Window.GetWindow(this), o.Exception.Message);
                }
            });
        }

        /// <summary>
        /// Replaces the PDF inside the working copy. It needs an opened package and valid page
        /// data; if the data is invalid, it switches to the first tab and stops. A .docx file is
        /// converted to a temporary PDF first, and a .pdf is used as is. Because the extension is
        /// compared after ToUpper, "a.DOCX" and "a.docx" both count as Word. The original package
        /// is not touched until a save.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (!File.Exists(this._tempPath))
            {
                AppClient.ShowMsg(Window.GetWindow(this), "请先打开一个文件！");
                return;
            }
            if (!this.pagePInfo.verifyData())
            {
                this.tb.SelectedTabIndex = 0;
                return;
            }
            var dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.Filter = "投标文件（*.docx;*.pdf）|*.docx;*.pdf";
            var isOK = dialog.ShowDialog();
            if (isOK.HasValue && isOK.Value)
            {
                var file = dialog.FileName;
                var fileExt = System.IO.Path.GetExtension(file);
                var pdfPath = "";
                var isDocx = fileExt.ToUpper() == ".DOCX";
                var w = new AsyncWorker
                {
                    Async = () =>
                    {
                        try
                        {
                            if (isDocx)
                            {
                                pdfPath = CacheHelper.GetTempFilePath() + ".pdf";
                                var wordRs = WordHelper.WordToPDF(file, pdfPath, WordToPdfMode.WriteTable_Normal);
                                if (!wordRs.CompletedSuccessfully)
                                    throw wordRs.Exception;
                            }
                            else
                                pdfPath = file;

                            // The PDF is stored under the fixed entry name in the working copy.
                            // Any failure is rewrapped with a conversion-failed prefix, and that
                            // message is what the user sees.
                            using (var z = new ZipFileHelper(this._tempPath))
                            {
                                z.SaveFiletoZipFile(pdfPath, "Braridor_TendererDocument.pdf");
                            }
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("转换失败：" + ex.Message);
                        }
                    }
                };

                this.gdPDFViewer.Visibility = Visibility.Hidden;
                this.mc.RunAsync(w, o =>
                {
                    this.gdPDFViewer.Visibility = Visibility.Visible;
                    if (o.Status == AsyncWorkerStatus.Completed)
                    {
                        // On success the viewer opens the source PDF path, which is either the
                        // converted temporary file or the user's own file, not the entry inside
                        // the zip.
                        if (File.Exists(pdfPath))//有pdf
                        {
                            this.pdfAx.OpenFile(pdfPath, "");
                        }
                    }
                    else
                    {
                        AppClient.ShowMsg(Window.GetWindow(this), o.Exception.Message);
                    }
                });
            }
        }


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

		/// <summary>
		/// Synchronous save: page data is written into the working copy first, and then the copy
		/// overwrites the package, so the package gets both the page data and any replaced PDF.
		/// </summary>
		public void SaveData()
		{
			this.pagePInfo.saveData(this._tempPath);
			File.Copy(this._tempPath, this._packagePath, true);
		}

		/// <summary>
		/// The same two steps as SaveData, but the page data is written on the UI thread and only
		/// the file copy runs on a worker, with the result reported in a message.
		/// </summary>
		private void FileSave_Click(object sender, RoutedEventArgs e)
		{
			this.pagePInfo.saveData(this._tempPath);
            var w = new AsyncWorker
            {
                Async = () =>
                {
                    File.Copy(this._tempPath, this._packagePath, true);
                }
            };

            this.gdPDFViewer.Visibility = Visibility.Hidden;
            this.mc.RunAsync(w, o =>
            {
                if (o.Status == AsyncWorkerStatus.Completed)
                {
                    AppClient.ShowMsg(Window.GetWindow(this), "保存成功！");
                }
                else
                {
                    AppClient.ShowMsg(Window.GetWindow(this), o.Exception.Message);
                }
                this.gdPDFViewer.Visibility = Visibility.Visible;
            });
		}

		private void BtnCreateTBidFile_Click(object sender, RoutedEventArgs e)
		{
			if (CreateTbidClicked != null)
				CreateTbidClicked();
		}



		/// <summary>
		/// Delegate type used by the three button events.
		/// </summary>
		public delegate void btnClickedHandler();

	}
}
