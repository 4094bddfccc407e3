using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using VideoOS.Platform.UI.Automation.AutomationPeers;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Base of the message bars, which show their content as a message. Each size sets the margins
    /// of its action list, inline after the message or on a line of its own.
    /// </summary>
    public abstract class VideoOSMessageBarBase : ContentControl
    {
        internal VideoOSMessageBarBase()
        {
        }

        internal abstract Thickness InlineActionListMargin { get; }

        internal abstract Thickness OwnlineActionListMargin { get; }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new VideoOSMessageBarBaseAutomationPeer(this);
        }
    }
}
