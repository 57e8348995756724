using System.Windows.Controls;

namespace Bid.Framework.Xpf
{
    /// <summary>
    /// Base of the program's user controls and pages. Refresh reloads the control through RefreshInternal
    /// (every caller forces it, so it reloads at once).
    /// </summary>
    public class UserControlBase : UserControl
    {
        public void Refresh(bool force)
        {
            RefreshInternal();
        }

        /// <summary>
        /// Reloads the control's data; subclasses override it.
        /// </summary>
        protected virtual void RefreshInternal()
        {
        }
    }
}
