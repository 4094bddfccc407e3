using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace VideoOS.Platform.UI.Automation.AutomationPeers
{
    /// <summary>
    /// Custom Automation Peer implementation for UI Components.
    /// </summary>
    internal class VideoOSCalendarAutomationPeer : VideoOSAutomationPeerBase
    {
        private readonly CalendarAutomationPeer _calendarAutomationPeer;

        /// <summary>
        /// Builds a separate calendar peer and appends peers for the extra elements to the child
        /// list that GetChildren returns.
        /// </summary>
        internal VideoOSCalendarAutomationPeer(Calendar owner, List<FrameworkElement> additionalChildren)
            : base(owner)
        {
            _calendarAutomationPeer = new CalendarAutomationPeer(owner);

            _calendarAutomationPeer.GetChildren().AddRange(additionalChildren.Select(UIElementAutomationPeer.CreatePeerForElement));
        }
    }
}
