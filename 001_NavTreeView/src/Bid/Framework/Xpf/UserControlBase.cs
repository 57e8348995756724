using System.Windows;
using System.Windows.Controls;

namespace Bid.Framework.Xpf
{
    /// <summary>
    /// Base of the program's user controls and pages. Refresh reloads the control through
    /// RefreshInternal: at once when forced or loaded, otherwise when it next loads.
    /// </summary>
    public class UserControlBase : UserControl
    {
        private bool refreshPending;

        public UserControlBase()
        {
            Loaded += UserControlBase_Loaded;
        }

        public void Refresh(bool force)
        {
            if (force || IsLoaded)
            {
                refreshPending = false;
                RefreshInternal();
            }
            else
                refreshPending = true;
        }

        /// <summary>
        /// Reloads the control's data; subclasses override it.
        /// </summary>
        protected virtual void RefreshInternal()
        {
        }

        private void UserControlBase_Loaded(object sender, RoutedEventArgs e)
        {
            if (refreshPending)
                Refresh(true);
        }
    }
}
