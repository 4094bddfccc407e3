using System.Windows.Automation.Peers;
using System.Windows.Controls;
using VideoOS.Platform.UI.Automation.AutomationPeers;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Base of the VideoOS context menus, which hold <see cref="VideoOSContextMenuItem"/>s. The sizes
    /// differ only in their styles.
    /// </summary>
    public abstract class VideoOSContextMenuBase : ContextMenu
    {
        internal VideoOSContextMenuBase()
        {
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new VideoOSContextMenuBaseAutomationPeer(this);
        }
    }
}
