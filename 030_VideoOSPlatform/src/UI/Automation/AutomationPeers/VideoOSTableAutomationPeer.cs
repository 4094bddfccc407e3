/*
 * Gives any framework element the automation behaviour of VideoOSAutomationPeerBase unchanged,
 * with no overrides of its own.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using VideoOS.Platform.UI.Controls;
using VideoOS.Platform.UI.Controls.View;

namespace VideoOS.Platform.UI.Automation.AutomationPeers
{
    internal class VideoOSTableAutomationPeer : VideoOSAutomationPeerBase
    {
        internal VideoOSTableAutomationPeer(FrameworkElement owner) : base(owner)
        {
        }
    }
}
