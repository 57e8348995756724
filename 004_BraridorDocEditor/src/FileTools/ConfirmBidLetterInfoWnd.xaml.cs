/*
 * Window that shows a bid file's letter for the user to confirm, and gives a true result only when
 * a letter was loaded. The constructor stores the file and the envelope type. On Loaded, the
 * envelope (read from the file when none was passed in) decides whether the price or the non-price
 * fields are visible. ReadLetter then reads the letter synchronously, binds it and applies the
 * display mode's hiding and labels. The OK button depends on the data field that ReadLetter sets.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Bid.Controls.Xpf;
using Bid.Framework.Xpf;
using Bid.Library;
using Braridor.Doc.Helper;
using Braridor.Doc.Model;

namespace Braridor.Doc.Editor.FileTools
{
    /// <summary>
    /// ConfirmBidLetterInfoWnd.xaml 的交互逻辑
    /// </summary>
    public partial class ConfirmBidLetterInfoWnd : BidDXWindow
    {
        /// <summary>
        /// Stays null until a letter has been read successfully; btnOK_Click uses it to decide the
        /// dialog result.
        /// </summary>
        private BidLetterInfo data = null;
        private string _bidFile = string.Empty;

        /// <summary>
        /// None means the envelope type is read from the file when the window loads.
        /// </summary>
        private EnvelopeType _envelope = EnvelopeType.None;
        public ConfirmBidLetterInfoWnd(string file, EnvelopeType envelope)
        {
            _envelope = envelope;
            _bidFile = file;
            InitializeComponent();
            this.Loaded += ConfirmBidLetterInfoWnd_Loaded;
        }

        /// <summary>
        /// This work waits for Loaded, after InitializeComponent has created the named layout
        /// items. If the file does not exist, nothing is read, data stays null and OK gives false.
        /// </summary>
        void ConfirmBidLetterInfoWnd_Loaded(object sender, RoutedEventArgs e)
        {
            if (System.IO.File.Exists(_bidFile))
            {
                if (_envelope == EnvelopeType.None)
                {
                    _envelope = DocumentHelper.GetEnvType(_bidFile);
                }

                // FirstEnvelope shows the non-price fields and hides the price; SecondEnvelope does the
                // opposite. Other envelope types keep the XAML visibility.
                if (_envelope == EnvelopeType.FirstEnvelope)
                {
                    lcPrice.Visibility = Visibility.Collapsed;
                    lcDuration.Visibility = Visibility.Visible;
                    lcManager.Visibility = Visibility.Visible;
                    lcQualityTarget.Visibility = Visibility.Visible;
                }
                if (_envelope == EnvelopeType.SecondEnvelope)
                {
                    lcPrice.Visibility = Visibility.Visible;
                    lcDuration.Visibility = Visibility.Collapsed;
                    lcManager.Visibility = Visibility.Collapsed;
                    lcQualityTarget.Visibility = Visibility.Collapsed;
                }

                // The mode switch in ReadLetter runs after the envelope settings, so its hiding
                // wins. For example, FirstEnvelope with mode "04" ends with the manager and
                // quality target collapsed, even though they were made visible above. The switch
                // only hides fields and never re-shows them, so the fields SecondEnvelope
                // collapsed stay collapsed for every mode.
                ReadLetter(_bidFile);
            }
        }

        private void ReadLetter(string tendererFile)
        {
            try
            {

                // This runs on the UI thread, not in a worker. An unsuccessful result is rethrown
                // so the catch below shows its message, and data stays null.
                var result = BidLetterReader.Read(tendererFile);
                if (!result.CompletedSuccessfully) throw result.Exception;

                // This is read before data is assigned, so a failure here also leaves data null
                // and makes OK give false.
                string BidOpeningDisplayMode = DocumentHelper.GetBidOpeningDisplayMode(tendererFile);
                data = result.Content;

                DataContext = data;

                // Codes outside "01" to "07" leave the XAML labels and the envelope-based
                // visibility unchanged.
                switch (BidOpeningDisplayMode)
                {
                    case "01":
                        lcManager.Visibility = Visibility.Collapsed;
                        break;
                    case "02":
                        lcQualityTarget.Visibility = Visibility.Collapsed;
                        lcManager.Label = "总监理工程师：";
                        lcDuration.Label = "服务期限：";
                        break;
                    case "03":
                        lcQualityTarget.Visibility = Visibility.Collapsed;
                        lcManager.Label = "项目负责人：";
                        lcDuration.Label = "服务期限：";
                        break;
                    case "04":
                        lcQualityTarget.Visibility = Visibility.Collapsed;
                        lcManager.Visibility = Visibility.Collapsed;
                        lcDuration.Label = "交货期：";
                        break;
                    case "05":
                        lcQualityTarget.Visibility = Visibility.Collapsed;
                        lcManager.Visibility = Visibility.Collapsed;
                        lcDuration.Label = "投标工期：";
                        break;
                    case "06":
                        lcQualityTarget.Visibility = Visibility.Collapsed;
                        lcManager.Visibility = Visibility.Collapsed;
                        lcDuration.Label = "服务期限：";
                        break;
                    case "07":
                        lcQualityTarget.Visibility = Visibility.Collapsed;
                        lcManager.Visibility = Visibility.Collapsed;
                        lcDuration.Label = "服务期限：";
                        break;
                }
            }
            catch (Exception ex)
            {
                AppClient.ShowMsg(ex.Message);
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Gives false when no letter was loaded, so a caller treats confirming an unreadable
            // file the same as a cancellation.
            if (data == null) this.DialogResult = false;
            else this.DialogResult = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
