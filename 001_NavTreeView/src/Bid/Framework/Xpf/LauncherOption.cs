using System.Windows;

namespace Bid.Framework.Xpf
{
    /// <summary>
    /// Window settings that hosted content asks of the launcher's window.
    /// </summary>
    public class LauncherOption
    {
        public ResizeMode WindowResizeMode { get; set; }

        public bool TopMost { get; set; }

        /// <summary>
        /// Whether the content wants a title of the launcher's own; the window keeps its frame either way.
        /// </summary>
        public bool ShowTitle { get; set; }

        public double MinWidth { get; set; }

        public double MinHeight { get; set; }
    }
}
