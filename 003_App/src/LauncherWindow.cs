using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Bid.Framework.Xpf;
using Bid.Framework.Xpf.Services;

namespace App
{
    /// <summary>
    /// The main window: it hosts an <see cref="ILauncherContent"/> in its first tab and the pages that the
    /// program opens (AppClient.MainContent) in further tabs, headed by their Options.Header.
    /// </summary>
    public class LauncherWindow : Window, IMainContent
    {
        private readonly TabControl tabs = new TabControl();
        private readonly ILauncherContent content;

        public LauncherWindow(ILauncherContent content)
        {
            this.content = content;
            Title = "投标文件编制工具";
            Width = 1280;
            Height = 800;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            tabs.Items.Add(new TabItem { Header = Title, Content = content.Owner });
            Content = tabs;
            AppClient.MainContent = this;
            content.PreLoad();
            content.Owner.Loaded += Content_Loaded;
        }

        /// <summary>
        /// The content sets its options when it has loaded; the window takes them then.
        /// </summary>
        private void Content_Loaded(object sender, RoutedEventArgs e)
        {
            var options = content.LauncherOptions;
            if (options == null)
                return;
            ResizeMode = options.WindowResizeMode;
            Topmost = options.TopMost;
            MinWidth = options.MinWidth;
            MinHeight = options.MinHeight;
        }

        public void ShowPage(PageBase page)
        {
            var tab = tabs.Items.OfType<TabItem>().FirstOrDefault(t => t.Content == page);
            if (tab == null)
            {
                tab = new TabItem { Content = page };
                tabs.Items.Add(tab);
            }
            tab.Header = page.Options.Header;
            tabs.SelectedItem = tab;
        }

        public void ShowPage(PageBase page, bool refresh)
        {
            ShowPage(page);
            if (refresh)
                page.Refresh(true);
        }

        public void ClosePage(PageBase page)
        {
            var tab = tabs.Items.OfType<TabItem>().FirstOrDefault(t => t.Content == page);
            if (tab != null)
                tabs.Items.Remove(tab);
        }
    }
}
