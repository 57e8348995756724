using System;
using System.Windows;

namespace Bid.Framework.Xpf
{
    /// <summary>
    /// Content that the launcher hosts in its window. The launcher shows Owner, calls PreLoad,
    /// applies LauncherOptions once the content has loaded, and moves to Previous or Next on
    /// GoBack or GoForward.
    /// </summary>
    public interface ILauncherContent
    {
        LauncherOption LauncherOptions { get; }

        FrameworkElement Owner { get; }

        FrameworkElement Previous { get; set; }

        FrameworkElement Next { get; }

        event EventHandler GoForward;

        event EventHandler GoBack;

        void PreLoad();
    }
}
