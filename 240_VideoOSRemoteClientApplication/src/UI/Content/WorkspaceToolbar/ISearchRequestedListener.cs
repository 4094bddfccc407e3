/*
 * Declares one parameterless notification that a listener receives when a search is requested; no
 * data comes with it.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar;
using VideoOS.UI.Common.WPF.CustomControls;
using VideoOS.UI.Common.WPF.Utils;

namespace VideoOS.RemoteClient.Application.UI.Content.WorkspaceToolbar
{
    /// <summary>
    /// Implemented by <see cref="ContentTitleBarComboBox"/>.
    /// </summary>
    public interface ISearchRequestedListener
    {
        void NotifySearchRequested();
    }
}
