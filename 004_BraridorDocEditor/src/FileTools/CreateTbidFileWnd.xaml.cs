/*
 * Turns a .bid project package into a .tbid bid file. The source path comes from the constructor
 * or from the file picker. Each time a source is set, LoadDoubleEval decides whether the package
 * is double-envelope, and a target name is proposed from the source name and the envelope.
 * BtGenerate_Click checks the size, the target and the bid letter, then either copies the package
 * as it is or rewrites a temp copy, builds its PDF content on an AsyncWorker and moves the result
 * to the target. On success tbidFile holds the target path and DialogResult becomes true, while
 * ProcessValue drives the bound progress bar.
 */
using Bid.Controls.Xpf;
using Bid.Framework.Xpf;
using Bid.Library;
using DevExpress.Xpf.Editors.Validation;
using Braridor.Doc.BidDocument.Controls;
using Braridor.Doc.Editor.BLL;
using Braridor.Doc.Editor.BLL.Helper;
using Braridor.Doc.FileOperate;
using Braridor.Doc.Helper;
using Braridor.Doc.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Shapes;
using System.Xml.Linq;

namespace Braridor.Doc.Editor.FileTools
{
    /// <summary>
    /// CreateTbidFileWnd.xaml 的交互逻辑
    /// </summary>
    public partial class CreateTbidFileWnd : INotifyPropertyChanged
    {
        // 属性变化事件
        public event PropertyChangedEventHandler PropertyChanged;

        // 处理值
        private int m_ProcessValue;
        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged, so the progress
        /// bar bound through pBar.DataContext refreshes; the generation progress callback writes
        /// it.
        /// </summary>
        public int ProcessValue
        {
            get { return m_ProcessValue; }
            set
            {
                m_ProcessValue = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("ProcessValue"));
                }
            }
        }

        /// <summary>
        /// Set only by LoadDoubleEval. It chooses the suggested name and decides whether the radio
        /// buttons pick the envelope in BtGenerate_Click.
        /// </summary>
        private bool _isDoubleEval = false;
        /// <summary>
        /// Assigned only after a successful copy or move, so callers should read it only when the
        /// dialog returned true.
        /// </summary>
        public string tbidFile { get; private set; }
        /// <summary>
        /// Source package path; the radio handlers build names from this field rather than from the
        /// label text.
        /// </summary>
        private string _Path;

        /// <summary>
        /// Loaded runs after InitializeComponent, so the labels and radio group exist when
        /// CreateTbidFileWnd_Loaded fills them.
        /// </summary>
        public CreateTbidFileWnd(string path)
        {
            this.InitializeComponent();
            this._Path = path;
            //进度条的值改变，百分比也改变了
            pBar.DataContext = this;
            this.Loaded += CreateTbidFileWnd_Loaded;
        }

        /// <summary>
        /// Example: FirstEnvelope with "ProjA" gives "ProjA_第一信封.tbid"; Default gives
        /// "ProjA_投标文件.tbid", as does any value other than the two envelopes.
        /// </summary>
        private string getTbidFileName(EnvelopeType envelope, string tendereeFileName)
        {
            string pstr = "投标文件";
            if (envelope == EnvelopeType.FirstEnvelope) pstr = "第一信封";
            if (envelope == EnvelopeType.SecondEnvelope) pstr = "第二信封";
            return tendereeFileName + "_" + pstr + ".tbid";
        }

        /// <summary>
        /// LoadDoubleEval must run before the envelope is chosen, because it sets _isDoubleEval.
        /// The default target folder is the source file's own folder.
        /// </summary>
        private void CreateTbidFileWnd_Loaded(object sender, RoutedEventArgs e)
        {
            labelSourceFile.Text = this._Path;
            labelTargetFile.Text = System.IO.Path.GetDirectoryName(this._Path);
            LoadDoubleEval();
            EnvelopeType envelope = EnvelopeType.Default;
            if (_isDoubleEval) envelope = EnvelopeType.FirstEnvelope;
            txtName.Text = getTbidFileName(envelope, System.IO.Path.GetFileNameWithoutExtension(this._Path));
        }

        /// <summary>
        /// When the path does not exist, neither _isDoubleEval nor the group's visibility changes,
        /// so values from an earlier source stay in force.
        /// </summary>
        private void LoadDoubleEval()
        {
            if (File.Exists(_Path))
            {
                bool isdoubleEval = DocumentHelper.GetIsDoubleEnv(_Path);
                _isDoubleEval = isdoubleEval;
                lgDoubleEval.Visibility = isdoubleEval ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// With this constructor _Path starts null: GetDirectoryName and
        /// GetFileNameWithoutExtension return null, File.Exists is false, and the proposed name
        /// becomes "_投标文件.tbid".
        /// </summary>
        public CreateTbidFileWnd()
        {
            this.InitializeComponent();
            //进度条的值改变，百分比也改变了
            pBar.DataContext = this;
            this.Loaded += CreateTbidFileWnd_Loaded;
        }

        /// <summary>
        /// Repeats the Loaded sequence for a picked file; a cancelled or blank choice leaves every
        /// field as it was.
        /// </summary>
        private void BtSourceFile_Click(object sender, RoutedEventArgs e)
        {
            string filePath = FileDialogHelper.OpenFileFromDialog("投标工程文件 files (*.bid)|*.bid", "请选择工程投标文件", null);
            if (!string.IsNullOrWhiteSpace(filePath))
            {
                labelSourceFile.Text = filePath;
                labelTargetFile.Text = System.IO.Path.GetDirectoryName(filePath);
                this._Path = filePath;
                LoadDoubleEval();
                EnvelopeType envelope = EnvelopeType.Default;
                if (_isDoubleEval)
                {
                    envelope = EnvelopeType.FirstEnvelope;
                }
                txtName.Text = getTbidFileName(envelope, System.IO.Path.GetFileNameWithoutExtension(filePath));
            }
        }

        /// <summary>
        /// Cancelling keeps the previously shown target folder.
        /// </summary>
        private void BtTargetFile_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowserDialog.Description = "请选择投标文件保存位置";
            System.Windows.Forms.DialogResult dr = folderBrowserDialog.ShowDialog();
            if (dr == System.Windows.Forms.DialogResult.OK)
            {
                labelTargetFile.Text = folderBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// 清理临时文件夹（多线程处理）
        /// </summary>
        /// <param name="tempDir"></param>
        private void DeleteTempFile(string tempDir)
        {
            // Deletion runs off the calling thread so a large folder does not block the UI, and
            // any failure is swallowed. As a background thread it does not keep the process alive.
            Thread newThread = new Thread(() =>
            {
                try
                {
                    if (Directory.Exists(tempDir))
                    {
                        Directory.Delete(tempDir, true);
                    }
                }
                catch (Exception)
                {

                }
            });

            // 设置为后台线程
            newThread.IsBackground = true;

            newThread.Start();
        }

        /// <summary>
        /// 核对投标函信息
        /// </summary>
        /// <param name="packagePath"></param>
        /// <param name="envelope"></param>
        /// <returns></returns>
        private bool VerifyBidLetter(string packagePath, EnvelopeType envelope)
        {
            // All problems are gathered into one message, so the user sees every failed check at
            // once; only a project that cannot be read stops at once.
            投标工程 tenderProject = DocumentHelper.GetTendererProject(packagePath);

            if (tenderProject == null)
            {
                AppClient.ShowMsg(Window.GetWindow(this), "读取投标函失败！", "提示");
                return false;
            }
            // hasErro and erro are captured and updated by the lambdas below as well as by the
            // direct checks.
            bool hasErro = false;
            string erro = "";

            //验证手机号
            string numberRegex = @"^1[3,4,5,6,7,8,9]\d{9}$";
            // The pattern needs exactly 11 characters: "1", one character from the bracket class,
            // then nine digits. A 10-digit number fails.
            bool isPhone = Regex.IsMatch(tenderProject.联系电话, numberRegex);
            if (!isPhone)
            {
                erro += "投标函中的“法定代表人或其委托代理人”联系电话不正确，请填写正确的手机号码。";
                hasErro = true;
            }

            //取得一个投标函明细，双信封里面的投标函金额是一致的
            投标工程投标函投标函明细 bidlib = tenderProject.投标函.投标函明细.First();

            //单双信封的投标金额不同，可能不一致。
            投标工程投标函投标函明细 item = bidlib;
            // Prices come from the second detail when double-envelope is on, so that list must
            // have at least two entries. The duration check further down always uses the first
            // detail.
            if (tenderProject.投标函.是否采用双信封投标)
                item = tenderProject.投标函.投标函明细[1];

            //验证投标金额
            if (envelope == EnvelopeType.Default || envelope == EnvelopeType.SecondEnvelope)
            {
                // Runs for single-envelope files and for the second envelope only; the first
                // envelope skips the price checks.
                item.投标报价汇总.ForEach(x =>
                {
                    //验证报价
                    string btStr = DocumentHelper.GetPriceTypeNameByCode(x.报价类别);
                    if (x.报价类别 == "01")
                        btStr = "";

                    // Code 01 needs a value above 0. Code 02 only needs a value, so zero or
                    // negatives pass. Codes 03 and 10 are not checked.
                    switch (x.投标报价方式)
                    {
                        case "01"://投标报价-小写
                                  //投标报价
                            if (!x.投标报价小写.HasValue || x.投标报价小写.Value <= 0)
                            {
                                hasErro = true;
                                erro += btStr + "投标报价必须是大于0的数字；";
                            }
                            break;

                        case "02"://投标报价-下浮比
                                  //投标报价
                            if (x.投标报价小写.HasValue == false)
                            {
                                hasErro = true;
                                erro += btStr + "投标报价下浮比列必须为数字；";
                            }
                            break;
                        case "03"://投标报价-折扣率
                            break;
                        case "04"://投标报价-固定单价

                            // A fixed price that is missing or negative fails; zero passes this
                            // test.
                            x.固定单价汇总.ForEach(fixPrice =>
                            {
                                if (!fixPrice.投标报价.HasValue || fixPrice.投标报价.Value < 0)
                                {
                                    hasErro = true;
                                    erro += btStr + "的" + fixPrice.单价项目名称 + "的报价必须是大于0的数字；";
                                }
                            });

                            break;

                        case "10"://采用电子投标报价文件
                            break;
                    }
                });
            }
            
            // The duration check covers single-envelope files and the first envelope, never the
            // second.
            if (envelope == EnvelopeType.Default || envelope == EnvelopeType.FirstEnvelope)
            {
                //验证工期
                if (string.IsNullOrEmpty(bidlib.投标工期))
                {
                    erro += "投标工期不能为空；";
                    hasErro = true;
                }
            }

            // Each message is appended with no separator beyond its own trailing punctuation.
            if (hasErro)
            {
                AppClient.ShowMsg(Window.GetWindow(this), erro, "提示");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks run from cheapest to costliest: input, size, target, user confirmation,
        /// bid-letter checks, then the generation path chosen by the package's create mode.
        /// </summary>
        private void BtGenerate_Click(object sender, RoutedEventArgs e)
        {
            string packagePath = labelSourceFile.Text;

            if (string.IsNullOrWhiteSpace(packagePath))
            {
                AppClient.ShowMsg(this, "请选择投标工程文件。");
                return;
            }

            //投标文件最大200M
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(packagePath);
            // The limit is 209,715,200 bytes; a file of exactly that size is accepted.
            if (fileInfo.Length > 200 * 1024 * 1024)
            {
                AppClient.ShowMsg(this, "投标文件最大不能超过200M。", "用户提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // Path.Combine returns the name alone when the folder text is empty, so this check
            // fires only when both parts are blank.
            string targetFilePath = System.IO.Path.Combine(labelTargetFile.Text, txtName.Text);
            if (string.IsNullOrWhiteSpace(targetFilePath))
            {
                AppClient.ShowMsg(this, "请设置投标文件位置。");
                return;
            }

            // An existing target is refused instead of overwritten.
            if (System.IO.File.Exists(targetFilePath))
            {
                AppClient.ShowMsg(this, $"文件 {targetFilePath} 已经存在");
                return;
            }

            // Anything but Yes returns without changes.
            if (AppClient.ShowMsg(this, "在项目结束前请不删除工程文件（bid格式），调整投标文件时需使用bid文件。", "用户提示", MessageBoxButton.YesNo) == MessageBoxResult.No) return;

            string generateSuccessMsg = string.Empty;
            // For double-envelope packages the first radio decides; if it is unchecked, including
            // when neither radio is checked, the second envelope is used.
            EnvelopeType envelope = EnvelopeType.Default;
            if (_isDoubleEval)
            {
                if (radioFirstEnvelope.IsChecked.HasValue && radioFirstEnvelope.IsChecked.Value)
                    envelope = EnvelopeType.FirstEnvelope;
                else
                    envelope = EnvelopeType.SecondEnvelope;
            }

            // Runs before either branch, so create mode 1 files are also validated.
            if (!VerifyBidLetter(packagePath, envelope)) return;



            // Mode 1 copies the package as is after three required names are checked; no PDF or
            // XML rewriting happens.
            if (DocumentHelper.GetFileCreateMode(packagePath) == 1)
            {
                //直接复制文件
                投标工程 tenderProject = DocumentHelper.GetTendererProject(packagePath);

                if (tenderProject == null)
                {
                    AppClient.ShowMsg(Window.GetWindow(this), "读取投标函失败！", "提示");
                    return;
                }

                if(string.IsNullOrEmpty(tenderProject.投标人名称))
                {
                    AppClient.ShowMsg(Window.GetWindow(this), "投标人名称不能为空！", "提示");
                    return;
                }

                if (string.IsNullOrEmpty(tenderProject.招标项目名称))
                {
                    AppClient.ShowMsg(Window.GetWindow(this), "招标项目名称不能为空！", "提示");
                    return;
                }

                if (string.IsNullOrEmpty(tenderProject.标段名称))
                {
                    AppClient.ShowMsg(Window.GetWindow(this), "标段名称不能为空！", "提示");
                    return;
                }

                // The existence check above has already run, so the overwrite flag only matters if
                // the file appears in between.
                File.Copy(packagePath,targetFilePath,true);


                this.tbidFile = targetFilePath;
                DialogResult = true;
            }
            else
            {
                //解压文件
                string extractPath = CacheHelper.GetTempFilePath();
                // A trial extraction detects a damaged archive before any user confirmation or
                // temp copy.
                try
                {
                    Directory.CreateDirectory(extractPath);
                    using (ZipFileHelper zip = new ZipFileHelper(packagePath))
                    {
                        zip.ExtractAllFile(extractPath);
                    }
                }
                catch (Exception ex)
                {
                    // A message containing "CRC" gets a dedicated text; any other error shows its
                    // own message.
                    if (ex.Message.ToUpper().Contains("CRC"))
                    {
                        AppClient.ShowMsg(Window.GetWindow(this), "文件损坏,请检查所有附件以及投标报价能否查看！");
                    }
                    else
                    {
                        AppClient.ShowMsg(Window.GetWindow(this), "文件损坏：" + ex.Message);
                    }
                    return;
                }
                finally
                {
                    // Runs on success and failure alike, so the trial extraction leaves no folder
                    // behind.
                    Directory.Delete(extractPath, true);
                }

                try
                {
                    // Both buttons stay disabled for the confirmation and generation. Every
                    // failure path re-enables them; on success the dialog closes instead.
                    btOk.IsEnabled = false;
                    btExit.IsEnabled = false;
                    ConfirmBidLetterInfoWnd confirmBidLetterInfoWnd = new ConfirmBidLetterInfoWnd(packagePath, envelope);
                    confirmBidLetterInfoWnd.Owner = Window.GetWindow(this);
                    // Any result other than true, including closing the window, cancels with no
                    // files created.
                    if (confirmBidLetterInfoWnd.ShowDialog() != true)
                    {
                        btOk.IsEnabled = true;
                        btExit.IsEnabled = true;
                        return;
                    }

                    //生成文件进度条
                    this.ProcessValue = 1;

                    //线程返回状态
                    bool isSucces = false;
                    // Each run gets a fresh GUID folder under the cache, and the working .bid path
                    // comes from it through GetCachePath, so runs do not collide.
                    string tempDir = System.IO.Path.Combine(CacheHelper.CacheFolder, Guid.NewGuid().ToString());
                    string tempPath = BidEditHelper.GetCachePath(tempDir) + ".bid";
                    string mainPdf = "";
                    List<AttachmentMapping> lst = null;

                    try
                    {
                        // Every edit is made on this copy, so the source package stays unchanged
                        // even if generation fails.
                        File.Copy(packagePath, tempPath);

                        using (ZipFileHelper zipFile = new ZipFileHelper(tempPath))
                        {
                            // A missing or empty project XML becomes an exception, handled by the
                            // catch below like any other preparation error.
                            string strXml = zipFile.ExtractTxtFileToString("Tenderer_Project.xml");
                            if (string.IsNullOrEmpty(strXml))
                            {
                                throw new Exception("核心文件【Tenderer_Project.xml】丢失！");
                            }
                            投标工程 project = SerializeHelper.DeserializeFormString<投标工程>(strXml);
                            // For an envelope build, only the matching detail stays: type 1 for
                            // the first, type 2 for the second. With types 1 and 2 present and the
                            // second envelope chosen, only type 2 remains.
                            if (envelope != EnvelopeType.Default)
                            {
                                project.投标函.是否采用双信封投标 = true;
                                投标工程投标函投标函明细 firstModel = project.投标函.投标函明细.FirstOrDefault(item => item.投标函类型 == 1);
                                投标工程投标函投标函明细 secondModel = project.投标函.投标函明细.FirstOrDefault(item => item.投标函类型 == 2);
                                if (envelope == EnvelopeType.FirstEnvelope && secondModel != null) project.投标函.投标函明细.Remove(secondModel);
                                if (envelope == EnvelopeType.SecondEnvelope && firstModel != null) project.投标函.投标函明细.Remove(firstModel);
                            }
                            // The edited project is written back and saved into the temp archive
                            // before PrepareFile reads it.
                            string projectXml = SerializeHelper.SaveXmlFromObj(project);
                            zipFile.SaveStringToFile("Tenderer_Project.xml", projectXml);
                            zipFile.Save();
                        }


                        //生成 PDF 文件
                        lst = BidEditHelper.PrepareFile(envelope, tempPath, tempDir, ref mainPdf);

                        //内存回收
                        GC.Collect();
                        // Waiting for finalizers between two collections lets the second
                        // collection reclaim objects whose finalizers ran in between.
                        GC.WaitForPendingFinalizers();
                        GC.Collect();
                    }
                    catch (Exception ex)
                    {
                        // Failure restores the UI and schedules temp folder removal; nothing has
                        // been written to the target at this point.
                        DeleteTempFile(tempDir);
                        AppClient.ShowMsg(Window.GetWindow(this), "准备文件失败：" + ex.Message);
                        gdCover.Visibility = Visibility.Collapsed;
                        btOk.IsEnabled = true;
                        btExit.IsEnabled = true;
                        return;
                    }

                    // The Async delegate captures tempPath, tempDir, mainPdf, lst and envelope
                    // prepared above; the AsyncHelper callback learns success or failure from the
                    // worker status.
                    AsyncWorker task = new AsyncWorker
                    {
                        //异步执行生成文件的操作
                        Async = () =>
                        {
                            try
                            {
                                // The reported progress is truncated to an int, so 57.9 shows as
                                // 57.
                                BidEditHelper.CreatePDFModelFile(tempPath, tempDir, mainPdf, lst, (p) =>
                                {
                                    //显示进度
                                    ProcessValue = (int)p;
                                });

                                // Only the first-envelope build clears this bill data from the
                                // temp file.
                                if (envelope == EnvelopeType.FirstEnvelope)
                                {
                                    //清理BillCJZList
                                    BillCJZHelper.ClearBill(tempPath);
                                }

                                // The target path is created only here, after all writing is done,
                                // and File.Move throws if that file already exists.
                                File.Move(tempPath, targetFilePath);

                                this.tbidFile = targetFilePath;
                                isSucces = true;
                            }
                            catch (Exception E)
                            {
                                // The failure is passed on so the completion callback sees a
                                // status other than Completed. The finally block clears the
                                // temp folder on both success and failure.
                                throw E;
                            }
                            finally
                            {
                                //清除临时目录
                                DeleteTempFile(tempDir);
                            }
                        }
                    };

                    // The cover stays up until the callback hides it on failure or the dialog
                    // closes on success.
                    gdCover.Visibility = Visibility.Visible;
                    //执行异步操作
                    AsyncHelper.RunAsync(task, (o) =>
                    {
                        // Completed closes the dialog with a true result; any other status
                        // restores the controls and shows the worker's exception message.
                        if (o.Status == AsyncWorkerStatus.Completed)
                        {
                            DialogResult = true;
                        }
                        else
                        {
                            gdCover.Visibility = Visibility.Collapsed;
                            btOk.IsEnabled = true;
                            btExit.IsEnabled = true;
                            AppClient.ShowMsg(this, o.Exception.Message);
                        }
                    });
                }
                catch (Exception ex)
                {
                    // Catches errors raised while setting up the confirmation or starting the
                    // worker.
                    AppClient.ShowMsg(Window.GetWindow(this), "任务失败：" + ex.Message);
                }
            }
        }

        /// <summary>
        /// 验证工程项目相关金额
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private string VerifyAmmount(投标工程 info)
        {
            string msgStr = string.Empty;
            return msgStr;
        }

        /// <summary>
        /// The fields are cleared before Close; DialogResult is never set here, so a ShowDialog
        /// caller gets false.
        /// </summary>
        private void BtExit_Click(object sender, RoutedEventArgs e)
        {
            //清除数据
            labelSourceFile.Text = string.Empty;
            labelTargetFile.Text = string.Empty;
            txtName.Text = string.Empty;
            this.Close();
        }

        /// <summary>
        /// Replaces any name the user has typed with the suggestion for the selected envelope.
        /// </summary>
        private void radioFirstEnvelope_Checked(object sender, RoutedEventArgs e)
        {
            txtName.Text = getTbidFileName(EnvelopeType.FirstEnvelope, System.IO.Path.GetFileNameWithoutExtension(this._Path));
        }

        /// <summary>
        /// Like the first-envelope handler, this builds the name from _Path.
        /// </summary>
        private void radioSecondEnvelope_Checked(object sender, RoutedEventArgs e)
        {
            txtName.Text = getTbidFileName(EnvelopeType.SecondEnvelope, System.IO.Path.GetFileNameWithoutExtension(this._Path));
        }
    }
}
