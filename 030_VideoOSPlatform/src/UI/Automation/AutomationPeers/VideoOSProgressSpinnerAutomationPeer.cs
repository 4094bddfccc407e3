/*
 * Gives any RangeBase control a peer built on RangeBaseAutomationPeer, plus a read-only Value
 * pattern. GetPattern returns this peer for Value and defers other patterns to the range base
 * peer. Value serializes the owner through the shared helper with no path patterns, and SetValue
 * throws InvalidOperationException.
 */
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls.Primitives;
using VideoOS.Platform.UI.Automation.Serialization;

namespace VideoOS.Platform.UI.Automation.AutomationPeers
{
    /// <summary>
    /// Custom Automation Peer implementation for UI Components.
    /// </summary>
    internal class VideoOSProgressSpinnerAutomationPeer : RangeBaseAutomationPeer, IValueProvider
    {
        internal VideoOSProgressSpinnerAutomationPeer(RangeBase owner)
            : base(owner)
        { }

        /// <summary>
        /// Blank names fall back to the owner's runtime type name, so the peer is never announced
        /// without a name.
        /// </summary>
        protected override string GetNameCore()
        {
            var name = base.GetNameCore();

            return string.IsNullOrWhiteSpace(name) ? GetClassNameCore() : name;
        }

        protected override string GetClassNameCore()
        {
            return Owner.GetType().Name;
        }

        public void SetValue(string value)
        {
            throw new System.InvalidOperationException("The value is read-only.");
        }

        public string Value
        {
            get { return VideoOSAutomationPeerBase.GetValue(this.Owner); }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public override object GetPattern(PatternInterface patternInterface)
        {
            if (patternInterface == PatternInterface.Value)
                return this;
            return base.GetPattern(patternInterface);
        }
    }
}
