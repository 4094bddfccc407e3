/*
 * Shows the help-not-available dialog for the given address, owned by the active application
 * window, or with no owner when no window is active.
 */
using System.Linq;
using System.Windows;
using VideoOS.Common.Help.UI;

namespace VideoOS.IM.Plugin.WPFControls.ManagementClient.Help
{
    internal class OfflineHelpDialog : IOfflineHelpDialog
    {
        public void ShowDialog(string uri)
        {
            HelpNotAvailableDialog.ShowDialog(Application.Current.Windows.OfType<Window>().SingleOrDefault(w => w.IsActive), uri);
        }
    }
}
