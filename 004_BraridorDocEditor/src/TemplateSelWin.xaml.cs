/*
 * Modal dialog that creates a new bid file in one of two ways and reports success through
 * DialogResult = true with TbFilePath set. In the first way, button3 picks a downloaded standard
 * package and proposes a destination, button4 lets the user choose another, and button1 builds the
 * file from the package, optionally with chapters the user selects. In the second way, btnSelect
 * chooses a path and btnOK copies an embedded template file there. ZbFilePath is set only by
 * button3, and button1 takes the destination from labelDestFile.
 */
using System;
using System.IO;

namespace Braridor.Doc.Editor {
    
    /// <summary>
    /// TemplateSelWin
    /// </summary>
    public partial class TemplateSelWin : Bid.Controls.Xpf.BidDXWindow {
        
        /// <summary>
        /// 源文件
        /// </summary>
        public string ZbFilePath { get; set; }

        /// <summary>
        /// 新建投标文件
        /// </summary>
        public string TbFilePath { get; set; }

        public TemplateSelWin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 选择下载的招标文件
        /// </summary>
        private void button3_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var sourefile = Braridor.Doc.Editor.BLL.FileDialogHelper.OpenFileFromDialog(@"All files (*.*)|*.*|招标文件 (*zbid、*.bid)|*.bid;*.zbid", "请选择下载的招标文件", null);
            if (!string.IsNullOrWhiteSpace(sourefile))
            {

                try
                {
                    // The package is rejected unless its type is Standerd and its bill format is
                    // not Tbf. Any exception while reading it is shown and also ends the method,
                    // so ZbFilePath and both labels keep their earlier values.
                    var type = Braridor.Doc.BidDocument.Controls.PackageSaver.PackageUtil.GetPackageType(sourefile);
                    if (type != Braridor.Doc.BidDocument.Controls.PackageSaver.EnumBidType.Standerd)
                    {
                        Bid.Framework.Xpf.AppClient.ShowMsg("此文件不是标准格式招标文件,请选择一个标准招标文件");
                        return;
                    }

                    var bqType = Braridor.Doc.Helper.DocumentHelper.GetPackageBqType(sourefile);
                    if (bqType == Braridor.Doc.Helper.BqType.Tbf)
                    {
                        Bid.Framework.Xpf.AppClient.ShowMsg("该招标文中的清单格式为TBF，请重新下载新的招标文件。");
                        return;
                    }

                }
                catch (Exception ex)
                {
                    Bid.Framework.Xpf.AppClient.ShowMsg("打开招标文件错误:" + ex.Message);
                    return;
                }

                labelSourceFile.Text = sourefile;
                ZbFilePath = sourefile;
                var reader = new XMLDataOutput.ReadPackageData();
                var mainInfo = XMLDataOutput.ReadPackageData.GetLocalTenderValue(sourefile);
                // The suggested name is the package's ProjectName plus "_投标文件", placed in the same
                // folder as the source.
                string newFileName = mainInfo.ProjectName + "_投标文件";
                var dir = Path.GetDirectoryName(sourefile);
                int indx = 1;
                // Strips the characters Windows forbids in file names, plus the full-width closing
                // quote, so that Path.Combine and File.Exists get a plain file name.
                newFileName = newFileName.Replace("\"", "").Replace(@"\", "").Replace("/", "")
                            .Replace(":", "").Replace("*", "").Replace("?", "")
                            .Replace("”", "").Replace("<", "").Replace(">", "").Replace("|", "");
                var fileName = newFileName + ".bid";
                // Finds the first free name. If "P_投标文件.bid" exists it tries "P_投标文件1.bid", then
                // "P_投标文件2.bid", and so on. The unnumbered name is kept when no file by that name
                // exists yet.
                while (File.Exists(Path.Combine(dir, fileName)))
                {
                    fileName = newFileName + indx.ToString() + ".bid";
                    indx++;
                }
                labelDestFile.Text = Path.Combine(dir, fileName);
                TbFilePath = labelDestFile.Text;
            }
        }

        private void button4_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var destFile = Braridor.Doc.Editor.BLL.FileDialogHelper.SaveFileFromDialog(@"All files (*.*)|*.*|bid files (*.bid)|*.bid", "新建投标文件", null);
            if (!string.IsNullOrWhiteSpace(destFile))
            {
                // Only the label changes here; TbFilePath is read from this label when button1
                // runs.
                labelDestFile.Text = destFile;

            }
        }

        private void button1_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The label is read again here, so a destination picked with button4 replaces the one
            // button3 suggested.
            TbFilePath = labelDestFile.Text;
            if (string.IsNullOrWhiteSpace(TbFilePath))
            {
                Bid.Framework.Xpf.AppClient.ShowMsg("请设置新建投标标文件位置");
            }
            else
            {
                try
                {
                    // The source type is checked again before anything is written, with the same
                    // message and early return as in button3.
                    var type = Braridor.Doc.BidDocument.Controls.PackageSaver.PackageUtil.GetPackageType(ZbFilePath);
                    if (type != Braridor.Doc.BidDocument.Controls.PackageSaver.EnumBidType.Standerd)
                    {
                        Bid.Framework.Xpf.AppClient.ShowMsg("此文件不是标准格式招标文件,请选择一个标准招标文件");
                        return;
                    }
                }
                catch (Exception ex)
                {
                    Bid.Framework.Xpf.AppClient.ShowMsg("打开招标文件错误:" + ex.Message);
                    return;
                }

                bool hasSelControl = false;
                // A source archive that contains mainall.xml enables chapter selection. The helper
                // is disposed before the chapter window is given the same file.
                using (var zipHelper = new Braridor.Doc.FileOperate.ZipFileHelper(ZbFilePath))
                {
                    if (zipHelper.IsExistsFile("mainall.xml"))
                    {
                        hasSelControl = true;
                    }
                }

                SelectChaptersWindow selWin = null;

                if(hasSelControl)
                {
                     selWin = new SelectChaptersWindow(ZbFilePath);
                    selWin.Owner = this;
                    selWin.ShowDialog();
                    // Cancelling the chapter window returns before any output file is made and
                    // leaves this dialog open.
                    if (!selWin.isOK)
                        return;
                }

                // The output must exist before the chapter XML is saved into it as main.xml and
                // before SignSeal.xml is removed from it.
                Braridor.Doc.Editor.BLL.TenderFile.MakeFileFromDownLoadFile(ZbFilePath, TbFilePath);

                if(hasSelControl)
                {

                    MemoryStream mem = new MemoryStream();

                    selWin.xmlDocument.Save(mem);

                    // Rewinds after XmlDocument.Save so the zip helper reads the XML from its
                    // first byte rather than from the end of the stream.
                    mem.Position = 0;

                    using (var zipHelper = new Braridor.Doc.FileOperate.ZipFileHelper(TbFilePath))
                    {
                        zipHelper.SaveStreamtoZipFile("main.xml", mem);
                    }
                    mem.Dispose();
                }
                using (var zipHelper = new Braridor.Doc.FileOperate.ZipFileHelper(TbFilePath))
                {
                    // A SignSeal.xml entry present in the newly built file is removed, so the new
                    // bid file is finished without it.
                    if (zipHelper.IsExistsFile("SignSeal.xml"))
                    {
                        zipHelper.RemoveFile("SignSeal.xml");
                    }
                }
                DialogResult = true;
                this.Close();
            }
        }

        private void button2_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }

        private void btnOK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string pathFile = txtTbidPath.Text;
            TbFilePath = pathFile;
            if (string.IsNullOrEmpty(pathFile))
            {
                Bid.Framework.Xpf.AppClient.ShowMsg("请设置新建投标标文件位置");
            }
            else
            {
                try
                {
                    var assembly = typeof(TemplateSelWin).Assembly;
                    var sn = assembly.GetName().Name;
                    // The template is the embedded resource named by the assembly's simple name
                    // plus ".FileResources.CommonBidFile.bid". File.Create overwrites any existing
                    // file at the chosen path.
                    var resName = $"{sn}.FileResources.CommonBidFile.bid";
                    using (var fileStream = File.Create(pathFile))
                    {
                        using (var stream = assembly.GetManifestResourceStream(resName))
                        {
                            stream.CopyTo(fileStream);
                            fileStream.Seek(0, SeekOrigin.Begin);
                        }
                    }
                }
                catch (Exception ex)
                {
                  
                    // Any failure while creating the file or copying the resource is shown with
                    // this window as owner, and the dialog stays open.
                    Bid.Framework.Xpf.AppClient.ShowMsg(this, ex.Message);
                    return;
                }

                DialogResult = true;
                Close();
            }
        }

        private void btnSelect_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Sets the path that btnOK uses; unlike button4, it writes to txtTbidPath and not to
            // labelDestFile.
            var destFile = Braridor.Doc.Editor.BLL.FileDialogHelper.SaveFileFromDialog(@"All files (*.*)|*.*|bid files (*.bid)|*.bid", "新建投标文件", null);
            if (!string.IsNullOrWhiteSpace(destFile))
            {
                txtTbidPath.Text = destFile;
            }
        }
    }
}
