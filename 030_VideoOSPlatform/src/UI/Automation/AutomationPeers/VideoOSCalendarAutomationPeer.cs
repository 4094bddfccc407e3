/*
 * Reports a Calendar to automation clients with the children a standard CalendarAutomationPeer
 * would list, followed by peers for extra elements supplied at construction. The inner peer is
 * created once in the constructor and is asked for its children on each GetChildrenCore call.
 */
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
        private readonly List<FrameworkElement> _additionalChildren;

        internal VideoOSCalendarAutomationPeer(Calendar owner, List<FrameworkElement> additionalChildren)
            : base(owner)
        {
            _calendarAutomationPeer = new CalendarAutomationPeer(owner);

            _additionalChildren = additionalChildren;
        }

        protected override List<AutomationPeer> GetChildrenCore()
        {
            var children = new List<AutomationPeer>(_calendarAutomationPeer.GetChildren() ?? new List<AutomationPeer>());
            // The supplied list must not be null, because Select is called on it directly.
            children.AddRange(_additionalChildren.Select(UIElementAutomationPeer.CreatePeerForElement));
            return children;
        }
    }
}
