using System;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using App.Module;
using Bid.Library;

namespace App
{
    /// <summary>
    /// The start of the program: it hands the command-line files to the editor and shows it in the launcher window.
    /// </summary>
    public partial class LauncherApp : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            AppDomain.CurrentDomain.SetData("AppEntryOptions", e.Args);
            InstallDataFile("SystemFile.xml");
            // 文件同步 reads the template update packages from this folder beside the program.
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fileupdat"));
            MainWindow = new LauncherWindow(new Braridor.Doc.Editor.MainEntry());
            MainWindow.Show();
        }

        /// <summary>
        /// Copies a data file shipped beside the program into the user's data folder, where the editor reads it.
        /// </summary>
        private static void InstallDataFile(string name)
        {
            var target = Path.Combine(ClientConfiguration.AppFolder_Data, name);
            if (!File.Exists(target))
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name), target);
        }

        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            new ExceptionReleaseDialog(e.Exception) { Owner = MainWindow != null && MainWindow.IsVisible ? MainWindow : null }.ShowDialog();
            e.Handled = true;
        }
    }
}
