/*
 * Gives UI Automation clients a name for a RangeBase-based control even when none is set, falling
 * back from the standard name to the owner's runtime type name.
 */
using System.Windows.Automation.Peers;
using System.Windows.Controls.Primitives;

namespace VideoOS.Platform.UI.Automation.AutomationPeers
{
    internal class VideoOSProgressRingAutomationPeer : RangeBaseAutomationPeer
    {
        internal VideoOSProgressRingAutomationPeer(RangeBase owner)
            : base(owner)
        {
        }

        protected override string GetNameCore()
        {
            string returnName = base.GetNameCore();

            if (string.IsNullOrWhiteSpace(returnName) == false)
            {
                return returnName;
            }

            // Null, empty or whitespace names reach here, so the owner's type name is reported
            // instead.
            return GetClassNameCore();
        }

        /// <summary>
        /// Reports the owner's concrete runtime type rather than the base class name.
        /// </summary>
        protected override string GetClassNameCore()
        {
            return this.Owner.GetType().Name;
        }
    }
}
