using System.Windows;

namespace VideoOS.Platform.UI.Automation.AutomationPeers
{
    /// <summary>
    /// Custom Automation Peer implementation for UI Components.
    /// </summary>
    internal class VideoOSMessageBarBaseAutomationPeer : VideoOSAutomationPeerBase
    {
        /// <summary>
        /// Uses the shared base behaviour: a class-name fallback and read-only serialized Value.
        /// </summary>
        internal VideoOSMessageBarBaseAutomationPeer(FrameworkElement owner)
            : base(owner)
        {
        }
    }
}
