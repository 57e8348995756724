/*
 * A tool window with an indeterminate bar that starts downloading once loaded and closes itself by
 * setting DialogResult, so it is shown with ShowDialog. The file downloads asynchronously to a
 * temporary .download path beside the target. It is copied over the local package only when the
 * transfer neither failed nor was cancelled, so an interrupted download leaves the previous
 * package in place.
 */
using System;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using Bid.Library.Configuration;

namespace Braridor.Doc.DataImport.Control
{
    /// <summary>
    /// 下载证书的最新资信数据包到本地（DataAccess 的数据包），成功时 DialogResult 为 true。
    /// 地址为配置中 Braridor.Doc.DataImport 的服务器地址加 CreditData/证书号.zip。
    /// </summary>
    public class DownloadControlBar : Window
    {
        private readonly string sn;
        private readonly TextBlock message = new TextBlock { Margin = new Thickness(10) };

        public DownloadControlBar(string sn)
        {
            this.sn = sn;
            Width = 320;
            SizeToContent = SizeToContent.Height;
            WindowStyle = WindowStyle.ToolWindow;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            StackPanel panel = new StackPanel();
            panel.Children.Add(message);
            panel.Children.Add(new ProgressBar { Height = 16, Margin = new Thickness(10), IsIndeterminate = true });
            Content = panel;
            // Starting in Loaded means the window is already shown when the result sets
            // DialogResult and closes it.
            Loaded += (s, e) => Download();
        }

        public string Message
        {
            set { message.Text = value; }
        }

        private void Download()
        {
            string target = DataAccess.GetZipFileName(sn);
            // For example, target CreditData\ABC.zip first downloads to
            // CreditData\ABC.zip.download.
            string temp = target + ".download";
            WebClient client = new WebClient();
            client.DownloadFileCompleted += (s, e) =>
            {
                client.Dispose();
                bool ok = e.Error == null && !e.Cancelled;
                if (ok)
                {
                    File.Copy(temp, target, true);
                }
                if (File.Exists(temp))
                    File.Delete(temp);
                DialogResult = ok;
            };
            try
            {
                string address = ConfigurationManager.ServerAddress.GetDefaultAddress("Braridor.Doc.DataImport");
                // The relative path is resolved against the configured base, so the base needs a
                // trailing slash to keep its last segment. The certificate number is escaped so it
                // stays a single path segment.
                client.DownloadFileAsync(new Uri(new Uri(address), "CreditData/" + Uri.EscapeDataString(sn) + ".zip"), temp);
            }
            catch (Exception)
            {
                // When the download fails to start, such as with a missing or malformed address,
                // the completed handler never runs, so the dialog is closed here with false.
                client.Dispose();
                DialogResult = false;
            }
        }
    }
}
