/*
 * Simulates opening a bid: the user picks an encrypted .p7s bid file and an output path, the file
 * is decrypted there, and the bid summary read from the decrypted package is shown in the page's
 * text boxes. The two browse handlers fill the path text boxes, and the open handler reads them
 * back and validates them. It then disables the buttons, shows the busy indicator and queues the
 * work on the dispatcher. SetMainInfo is the one place that fills or clears the summary fields,
 * and exit is reported to the host through ClickExitEvent.
 */
using BusyIndicatorCtrl;
using Braridor.Doc.Helper;
using System;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using XMLDataOutput;

namespace Braridor.Doc.Editor.FileTools
{
    /// <summary>
    /// OpenBidValidatePage.xaml 的交互逻辑
    /// </summary>
    public partial class OpenBidValidatePage : UserControl
    {
        /// <summary>
        /// Backing delegate for ClickExitEvent, invoked directly by BtExit_Click with this page as
        /// sender and null args.
        /// </summary>
        private ClickEventHandler ClickExit;
        public event ClickEventHandler ClickExitEvent
        {
            add { ClickExit += value; }
            remove { ClickExit -= value; }
        }

        public OpenBidValidatePage()
        {
            InitializeComponent();
        }

        private void BtExit_Click(object sender, RoutedEventArgs e)
        {
            if (ClickExit != null)
            {
                ClickExit(this, null);
            }
        }

        private void BtOpenBid_Click(object sender, RoutedEventArgs e)
        {
            string sourceFilePath = this.lblSourceFile.Text;
            // The source is checked before the target, so when both are empty only the source
            // message is shown.
            if (string.IsNullOrWhiteSpace(sourceFilePath))
            {
                Bid.Framework.Xpf.AppClient.ShowMsg("请选择已加密的投标文件");
                return;
            }

            string targetFilePath = this.lblTargetFile.Text;
            if (string.IsNullOrWhiteSpace(targetFilePath))
            {
                Bid.Framework.Xpf.AppClient.ShowMsg("请设置生成投标文件位置");
                return;
            }

            this.btOk.IsEnabled = false;
            this.btExit.IsEnabled = false;

            bool hasError = false;
            this.busyCtrl.IsBusy = true;
            this.busyCtrl.Text = "正在模拟开标...";
            // Queued at Background priority on the UI thread so the busy indicator appears before
            // the decryption, which blocks until it is done.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    string fileChapter, projectId;
                    // Queried from the still-encrypted source; an exception here skips decryption
                    // and the summary update.
                    Braridor.Doc.FileEncryptHelper.FileEncryptHelper.Instance.GetChapterName(sourceFilePath, out fileChapter, out projectId);

                    //文件解密
                    Braridor.Doc.FileEncryptHelper.FileEncryptHelper.Instance.Decrypt(sourceFilePath, targetFilePath, null);

                    //投标信息 
                    MainInfo mainInfo = ReadPackageData.GetLocalTenderValue(targetFilePath);

                    // Only reached once decryption and the read of the decrypted package have both
                    // succeeded, so a failure leaves the previous summary on screen.
                    SetMainInfo(mainInfo);
                }
                catch (Exception ex)
                {
                    // An exception from any of the three steps lands here. The appended hint about
                    // a certificate lock is shown whichever step failed.
                    hasError = true;
                    Bid.Framework.Xpf.AppClient.ShowMsg("模拟开标失败: " + ex.Message + " 可能是您没有插入加密此文件的证书锁");
                }

                if (!hasError)
                {
                    Bid.Framework.Xpf.AppClient.ShowMsg("模拟开标成功 ");
                }

                // Runs after success or failure so the page is usable again.
                this.btOk.IsEnabled = true;
                this.btExit.IsEnabled = true;
                this.busyCtrl.IsBusy = false;
            }), DispatcherPriority.Background, null);
        }

        /// <summary>
        /// 此方法处理数据
        /// </summary>
        /// <param name="mainInfo">投标信息</param>
        public void SetMainInfo(MainInfo mainInfo = null)
        {
            // Null is also the default argument, so calling SetMainInfo() with no argument clears
            // every field, moneySum included.
            if (mainInfo == null)
            {
                this.TxtBidderName.Text = string.Empty;
                this.TxtProjectName.Text = string.Empty;
                this.TxtChapterName.Text = string.Empty;
                this.TxtTheLegalRepresentative.Text = string.Empty;
                this.TxtCreateDate.Text = string.Empty;
                this.TxtAddress.Text = string.Empty;
                this.TxtAmountZh.Text = string.Empty;
                this.TxtDepositAmountZh.Text = string.Empty;
                this.TxtFax.Text = string.Empty;
                this.TxtPeriod.Text = string.Empty;
                this.TxtPostCode.Text = string.Empty;
                this.TxtRemark.Text = string.Empty;
                this.TxtTargetQuality.Text = string.Empty;
                this.TxtTelephone.Text = string.Empty;
                this.TxtTendereeName.Text = string.Empty;
                this.TxtWebSite.Text = string.Empty;
                this.moneySum.Text = string.Empty;
                return;
            }
            this.TxtBidderName.Text = mainInfo.TendererName;
            this.TxtProjectName.Text = mainInfo.ProjectName;
            this.TxtChapterName.Text = mainInfo.ChapterName;
            this.TxtTheLegalRepresentative.Text = mainInfo.TheLegalRepresentative;
            // A missing CreateDate shows as empty; otherwise the value is rendered as
            // year-month-day with a 24-hour time to the second.
            this.TxtCreateDate.Text = mainInfo.CreateDate.HasValue ? mainInfo.CreateDate.Value.ToString("yyyy-MM-dd HH:mm:ss") : "";
            this.TxtAddress.Text = mainInfo.Address;
            this.TxtAmountZh.Text = mainInfo.AmountZh;
            this.TxtDepositAmountZh.Text = mainInfo.DepositAmountZh;
            this.TxtFax.Text = mainInfo.Fax;
            // A blank or whitespace-only Period is shown as an empty string rather than as the raw
            // whitespace.
            this.TxtPeriod.Text = !string.IsNullOrWhiteSpace(mainInfo.Period) ? mainInfo.Period : "";
            this.TxtPostCode.Text = mainInfo.PostCode;
            this.TxtRemark.Text = mainInfo.Remark;
            this.TxtTargetQuality.Text = mainInfo.TargetQuality;
            this.TxtTelephone.Text = mainInfo.Telephone;
            this.TxtTendereeName.Text = mainInfo.TendereeName;
            this.TxtWebSite.Text = mainInfo.WebSite;
            // A null Amount shows as empty; otherwise ToString on the nullable yields the default
            // string form of the underlying value.
            this.moneySum.Text = !mainInfo.Amount.HasValue ? "" : mainInfo.Amount.ToString();
        }

        /// <summary>
        /// 加密投标文件路径选择
        /// </summary>
        private void BtSourceFile_Click(object sender, RoutedEventArgs e)
        {
            string filePath = Braridor.Doc.Editor.BLL.FileDialogHelper.OpenFileFromDialog("p7s files (*.p7s)|*.p7s", "请选择加密的投标文件路径", null);

            // A cancelled dialog keeps the path chosen earlier.
            if (!string.IsNullOrWhiteSpace(filePath))
            {
                this.lblSourceFile.Text = filePath;
            }
        }

        /// <summary>
        /// 解密文件路径选择
        /// </summary>
        private void BtTargetFile_Click(object sender, RoutedEventArgs e)
        {
            string filePath = Braridor.Doc.Editor.BLL.FileDialogHelper.SaveFileFromDialog("All files (*.*)|*.*", "请选择生成的投标文件路径", null);

            if (!string.IsNullOrWhiteSpace(filePath))
            {
                this.lblTargetFile.Text = filePath;
            }
        }
    }
}
