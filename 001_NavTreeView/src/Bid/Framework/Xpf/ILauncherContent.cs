using System.Windows;

namespace Bid.Framework.Xpf
{
    /// <summary>
    /// Content that the launcher hosts in its window. The launcher shows Owner, calls PreLoad and
    /// applies LauncherOptions once the content has loaded.
    /// </summary>
    public interface ILauncherContent
    {
        LauncherOption LauncherOptions { get; }

        FrameworkElement Owner { get; }

        void PreLoad();
    }
}
