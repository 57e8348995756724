/*
 * A dialog that turns a .tbid bid file into an encrypted output file, by default named after the
 * source with ".p7s" appended. The source path, target folder and name live in three text fields,
 * which the constructor and the picker buttons fill. The Generate handler reads those fields and
 * runs synchronous checks in order: the signature attachments, whether the target exists, and
 * whether the tenderer matches the logged-in enterprise. It then checks the bid letter or project
 * fields, the package entries and a confirmation dialog. After that it creates an 8-character key
 * and encrypts on a background worker. The worker proves the result by decrypting it and comparing
 * MD5 hashes before moving it into place.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Bid.Library;
using Bid.Framework.Xpf;
using Bid.Framework.Xpf.Controls;
using Braridor.Doc.Editor.BLL;
using Braridor.Doc.FileOperate;
using Microsoft.Win32;
using System.IO;
using Bid.Controls.Xpf;
using System.Windows.Forms;
using Bid.Library.CA;
using Braridor.Doc.BidDocument.Controls.Model;
using Bid.Framework.Xpf.Services;
using Braridor.Doc.Helper;
using Braridor.Doc.Model;
using Braridor.Doc.Adapter;

namespace Braridor.Doc.Editor.FileTools
{
    /// <summary>
    /// EncryptPage.xaml 的交互逻辑
    /// </summary>
    public partial class EncryptPage : Bid.Controls.Xpf.BidDXWindow
    {
        public EncryptPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// With a non-blank path, the fields are prefilled the same way as the source picker: for
        /// example, C:\bids\a.tbid gives the folder C:\bids and the name a.tbid.p7s. A blank path
        /// leaves all three fields empty.
        /// </summary>
        public EncryptPage(string SourcePath)
        {
            InitializeComponent();
            if (!String.IsNullOrWhiteSpace(SourcePath))
            {
                labelSourceFile.Text = SourcePath;
                labelTargetFile.Text = Path.GetDirectoryName(SourcePath);
                txtName.Text = Path.GetFileName(SourcePath) + ".p7s";
            }
        }

        /// <summary>
        /// Clears the three path fields before closing, so nothing carries over if the same
        /// instance is shown again.
        /// </summary>
        private void BtExit_Click(object sender, RoutedEventArgs e)
        {
            labelSourceFile.Text = string.Empty;
            labelTargetFile.Text = string.Empty;
            txtName.Text = string.Empty;
            Close();
        }

        /// <summary>
        /// If the dialog is cancelled (blank result), all fields stay as they were. If a file is
        /// chosen, the target folder and output name are reset to derive from it.
        /// </summary>
        private void BtSourceFile_Click(object sender, RoutedEventArgs e)
        {
            string fileName = FileDialogHelper.OpenFileFromDialog("投标文件|*.tbid", "请选择要加密的投标文件");
            if (!String.IsNullOrWhiteSpace(fileName))
            {
                labelSourceFile.Text = fileName;
                labelTargetFile.Text = Path.GetDirectoryName(fileName);
                txtName.Text = Path.GetFileName(fileName) + ".p7s";
            }
        }

        /// <summary>
        /// Only an OK result replaces the folder, and the output name is left untouched.
        /// </summary>
        private void BtTargetFile_Click(object sender, RoutedEventArgs e)
        {
            FolderBrowserDialog fb = new FolderBrowserDialog();
            fb.Description = "请选择加密文件保存位置";
            DialogResult res = fb.ShowDialog();
            if (res == System.Windows.Forms.DialogResult.OK)
            {
                labelTargetFile.Text = fb.SelectedPath;
            }
        }

        /// <summary>
        /// Returns the error lines it finds, and an empty string when the check passes. Both ASCII
        /// and full-width spaces are stripped from the uppercase amount before
        /// RMBChangeHelper.Format converts it, and the result must equal info.Amount.
        /// </summary>
        private string VerifyAmmount(XMLDataOutput.MainInfo info)
        {
            string result = string.Empty;
            if (string.IsNullOrWhiteSpace(info.AmountZh))
            {
                result += "投标函中投标报价大写不能为空！\n";
            }
            else
            {
                string zh = info.AmountZh.Replace(" ", "").Replace("　", "");
                if (!RMBChangeHelper.Format(zh).Equals(info.Amount))
                    result += "投标函中投标报价大小写不一致：大写:" + zh + " 小写：" + info.Amount.ToString() + "！\n";
            }
            return result;
        }

        /// <summary>
        /// DepositAmount is text. If TryParse fails, depositAmount stays 0, so a non-numeric
        /// lowercase value is compared against zero and matches only an uppercase amount that
        /// converts to 0.
        /// </summary>
        private string VerifyDeposit(XMLDataOutput.MainInfo info)
        {
            string result = string.Empty;
            if (string.IsNullOrWhiteSpace(info.DepositAmountZh))
            {
                result += "投标函中保证金大写不能为空！\n";
            }
            else
            {
                string zh = info.DepositAmountZh.Replace(" ", "").Replace("　", "");
                decimal zhAmount = RMBChangeHelper.Format(zh);
                decimal depositAmount;
                decimal.TryParse(info.DepositAmount, out depositAmount);
                if (!zhAmount.Equals(depositAmount))
                    result += "投标函中保证金大小写不一至：大写:" + zh + " 小写：" + info.DepositAmount;
            }
            return result;
        }

        /// <summary>
        /// Every check runs before any button is disabled. An early return therefore leaves the
        /// dialog fully usable for another attempt.
        /// </summary>
        private void BtGenerate_Click(object sender, RoutedEventArgs e)
        {
            string sourceFilePath = labelSourceFile.Text;
            if (string.IsNullOrWhiteSpace(sourceFilePath))
            {
                AppClient.ShowMsg(this, "请选择需要加密的投标文件。");
                return;
            }

            // The signature attachments are checked first, before the target path is even built.
            if (!RepairTemplateHelper.Check(sourceFilePath))
            {
                AppClient.ShowMsg(this, "投标文件中的“签字盖章”附件存在异常，请重新打开投标文件并重新上传扫描件。可能存异常附件的章节有：\r\n   1、投标函。\r\n   2、投标文件真实性和不存在限制投标情形的声明。\r\n   3、法定代表人身份证明。\r\n   4、授权委托书。\r\n   5、联合体协议书。\r\n   6、投标保证金。");
                return;
            }

            // Path.Combine returns just the name when the folder is empty, so the blank check
            // below stops only when both the folder and the name are empty.
            string targetFilePath = Path.Combine(labelTargetFile.Text, txtName.Text);
            if (string.IsNullOrWhiteSpace(targetFilePath))
            {
                AppClient.ShowMsg(this, "请设置加密投标文件位置。");
                return;
            }

            // An existing file is never overwritten. The user must pick another name or folder.
            if (File.Exists(targetFilePath))
            {
                AppClient.ShowMsg(this, string.Format("文件 {0} 已经存在", targetFilePath));
                return;
            }

            string fverStr = string.Empty;
            try
            {
                // Everything from here to the worker setup is inside the try. Any exception, for
                // example from reading a file that is not a valid package, ends in the generic
                // "not a valid bid file" message below.
                TendererFileBaseInfo tendererFileBase = DocumentHelper.GetTendererFileBaseInfo(sourceFilePath);
                if (tendererFileBase.TendererName != AppClient.User.EnterpriseName)
                {
                    AppClient.ShowMsg(Window.GetWindow(this), "文件中的投标人名称“" + tendererFileBase.TendererName + "”和登陆用户“" + AppClient.User.EnterpriseName + "”不一致！", "提示", MessageBoxButton.OK);
                    return;
                }

                // Mode 1 only requires the project name, section name and tenderer name. It then
                // skips the bid letter checks, the package entry check and the confirmation
                // dialog, and goes straight to key creation.
                if (DocumentHelper.GetFileCreateMode(sourceFilePath) == 1)
                {
                    //无数据标
                    投标工程 投标工程 = DocumentHelper.GetTendererProject(sourceFilePath);
                    if (string.IsNullOrEmpty(投标工程.招标项目名称))
                    {
                        AppClient.ShowMsg(Window.GetWindow(this), "招标项目名称不能为空！", "提示", MessageBoxButton.OK);
                        return;
                    }
                    if (string.IsNullOrEmpty(投标工程.标段名称))
                    {
                        AppClient.ShowMsg(Window.GetWindow(this), "标段名称不能为空！", "提示", MessageBoxButton.OK);
                        return;
                    }
                    if (string.IsNullOrEmpty(投标工程.投标人名称))
                    {
                        AppClient.ShowMsg(Window.GetWindow(this), "投标人名称不能为空！", "提示", MessageBoxButton.OK);
                        return;
                    }
                }
                else
                {
                    bool needVerifyAmmount = Helper.EvalDataHelper.NeedVerifyAmmount(sourceFilePath);
                    // A null result stops the process before the package is opened.
                    XMLDataOutput.MainInfo info = XMLDataOutput.ReadPackageData.GetLocalTenderValue(sourceFilePath);
                    if (info == null)
                    {
                        AppClient.ShowMsg(Window.GetWindow(this), "投标函数据不正确！", "提示", MessageBoxButton.OK);
                        return;
                    }

                    // The first pass over the package reads the version marker text and main.xml.
                    // Both are matched by substring below to decide which rule set applies.
                    using (var helper = new ZipFileHelper(sourceFilePath))
                    {
                        string txt = string.Empty;
                        fverStr = helper.ExtractTxtFileToString("tenderfilever");
                        string mainStr = helper.ExtractTxtFileToString("main.xml");

                        bool exitsEM = helper.IsExistsFile("EvalMethod.xml");
                        // && binds tighter than ||. The branch runs either when there is no
                        // EvalMethod.xml and the version lacks "braridor_dzfwjl", or when the
                        // version names the fangwushizhengjianli method and main.xml holds the
                        // fixed-price bid letter. Errors found in this branch are shown here and
                        // end the click.
                        if (!exitsEM && !fverStr.Contains("braridor_dzfwjl") || (fverStr.Contains("fangwushizhengjianli-zonghepinggufa") && mainStr.Contains("投标函[固定价报价]")))
                        {
                            if (info.Amount == null && needVerifyAmmount)
                            {
                                txt += "投标函中投标报价填写不正确(必须为小写的数字)！\n";
                            }
                            if (string.IsNullOrWhiteSpace(info.TargetQuality))
                            {
                                txt += "投标函中质量目标不能为空！\n";
                            }
                            if (info.Period == null)
                            {
                                txt += "投标函中工期填写不正确！\n";
                            }

                            // The uppercase/lowercase cross-checks for the bid amount and the
                            // deposit run only when NeedVerifyAmmount is true for the file.
                            if (needVerifyAmmount)
                            {
                                txt += VerifyAmmount(info);
                                txt += VerifyDeposit(info);
                            }
                            if (!string.IsNullOrWhiteSpace(txt))
                            {
                                AppClient.ShowMsg(Window.GetWindow(this), txt, "提示", MessageBoxButton.OK);
                                return;
                            }
                        }
                        else if (fverStr.Contains("scgz"))
                        {
                            if (info.Amount == null && needVerifyAmmount)
                            {
                                txt += "投标函中投标报价填写不正确(必须为小写的数字)！\n";
                            }
                            if (info.Period == null)
                            {
                                txt += "投标函中工期填写不正确！";
                            }
                        }
                        else if (fverStr.Contains("fangwushizhengjianli-zonghepinggufa") && mainStr.Contains("投标函[浮动比例报价]"))
                        {
                            if (info.Amount == null)
                            {
                                txt += "投标函中投标报价填写不正确(必须为小写的数字)！\n";
                            }
                            if (string.IsNullOrWhiteSpace(info.TargetQuality))
                            {
                                txt += "投标函中工期填写不正确！\n";
                            }
                            if (string.IsNullOrWhiteSpace(info.Period))
                            {
                                txt += "投标函中监理服务期不能为空!\n";
                            }
                        }
                        else if (exitsEM)
                        {
                            string emStr = helper.ExtractTxtFileToString("EvalMethod.xml");
                            评标办法 em = SerializeHelper.LoadObjFromXML<评标办法>(emStr);
                        }

                        // This shows errors gathered by the scgz and floating-ratio branches.
                        if (!String.IsNullOrWhiteSpace(txt))
                        {
                            AppClient.ShowMsg(this, txt);
                            return;
                        }
                    }

                    // A second pass over the package requires both the main.xml and template.xml
                    // entries. If either is missing, the damaged-file message is shown.
                    using (ZipFileHelper helper = new ZipFileHelper(sourceFilePath))
                    {
                        string checkDamModifyStr = "用于加密的投标文件已经损坏,可能是杀毒软件等引起的,建议不要把投标文件放在桌面并关闭杀毒软件";
                        if (!helper.IsExistsFile("main.xml"))
                        {
                            AppClient.ShowMsg(this, checkDamModifyStr);
                            return;
                        }
                        if (!helper.IsExistsFile("template.xml"))
                        {
                            AppClient.ShowMsg(this, checkDamModifyStr);
                            return;
                        }
                    }

                    //电子投标文件加密前弹窗确定和程序校验相符后才加密
                    ConfirmBidLetterInfoWnd confirm = new ConfirmBidLetterInfoWnd(sourceFilePath, EnvelopeType.商务文件);
                    confirm.Owner = Window.GetWindow(this);
                    // A null result (window closed) and false are both treated as cancel. The
                    // buttons are set enabled and nothing is encrypted.
                    bool? resultValue = confirm.ShowDialog();
                    if (!resultValue.HasValue || !resultValue.Value)
                    {
                        btOk.IsEnabled = true;
                        btExit.IsEnabled = true;
                        return;
                    }
                }
                // The buttons are disabled here and set enabled again only in the worker callback
                // below.
                btOk.IsEnabled = false;
                btExit.IsEnabled = false;

                // The key is accepted only when it is non-blank and exactly 8 characters long.
                // Otherwise the run stops before any file is written.
                string key = EncryptHelper.CreateDesPassword();
                if (string.IsNullOrWhiteSpace(key) || key.Length != 8)
                {
                    AppClient.ShowMsg(this, "生成加密密钥失败");
                    return;
                }
                mc.LoadingAdornerContent.LoadingText = "文件加密中，请稍后...";
                // The body runs off the UI thread. An exception thrown here reaches the callback
                // as o.Exception rather than the catch block below.
                AsyncWorker async = new AsyncWorker()
                {
                    Async = () =>
                    {
                        var tempEncryptFile = CacheHelper.GetTempFilePath();
                        // The output goes first to a cache temp file, encrypted with the key and
                        // the user's Dn, so the target path only ever receives output that passed
                        // verification.
                        var encryptResult = Braridor.Doc.Helper.DocumentEncryptHelper.Encrypt(sourceFilePath, tempEncryptFile, key, AppClient.User.Dn);
                        if (!encryptResult.CompletedSuccessfully)
                            throw encryptResult.Exception;

                        //暂时使用当前算法进行解密验证，解密效率较低
                        var md51 = EncryptHelper.GetMd5FromFile(sourceFilePath);

                        var tempDecryptFile = CacheHelper.GetTempFilePath();
                        var decryptResult = Braridor.Doc.Helper.DocumentEncryptHelper.Decrypt(tempEncryptFile, tempDecryptFile, null);
                        if (!decryptResult.CompletedSuccessfully)
                        {
                            if (File.Exists(tempEncryptFile))
                                File.Delete(tempEncryptFile);
                            if (File.Exists(tempDecryptFile))
                                File.Delete(tempDecryptFile);
                            throw new Exception("加密文件异常。");
                        }

                        var md52 = EncryptHelper.GetMd5FromFile(tempDecryptFile);
                        if (File.Exists(tempDecryptFile))
                            File.Delete(tempDecryptFile);
                        // The decrypted copy is already deleted at this point, so only the
                        // encrypted temp file needs removing on a mismatch.
                        if (md51 != md52)
                        {
                            File.Delete(tempEncryptFile);
                            throw new Exception("加密文件失败。");
                        }

                        // The move happens only after the hashes match. If a file appeared at the
                        // target since the earlier existence check, File.Move throws and the
                        // callback reports the failure.
                        File.Move(tempEncryptFile, targetFilePath);
                    }
                };

                // The callback sets the buttons enabled and resets the loading text whatever the
                // outcome. On success it sets DialogResult to true, which closes the window when
                // it was opened with ShowDialog.
                mc.RunAsync(async, (o) =>
                {
                    btOk.IsEnabled = true;
                    btExit.IsEnabled = true;

                    mc.LoadingAdornerContent.ResetLoadingText();
                    if (o.Status == AsyncWorkerStatus.Completed)
                    {
                        // Records the source file as finished in the main screen's recent-files list.
                        MainEntry.sMainWindow?.SaveNameToRecentlyXml(sourceFilePath, "已完成");
                        AppClient.ShowMsg(this, "加密完成。");
                        DialogResult = true;
                    }
                    else
                        AppClient.ShowMsg(this, string.Format("加密失败，错误信息为：{0}", o.Exception.Message));
                });
            }
            catch (Exception exp)
            {
                // This covers only synchronous failures before or while the worker is started.
                // Worker failures are reported by the callback above.
                AppClient.ShowMsg(this, "文件不是有效的投标文件。");
                return;
            }
        }
    }
}
