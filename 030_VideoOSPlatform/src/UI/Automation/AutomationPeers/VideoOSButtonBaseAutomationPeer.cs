/*
 * Extends the standard button peer so an automation client can also read the button as a read-only
 * Value. GetPattern returns this peer for the Value pattern and defers every other pattern, such
 * as Invoke, to ButtonAutomationPeer. Value serializes the owner through the shared helper without
 * path patterns, and SetValue always throws.
 */
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using VideoOS.Platform.UI.Automation.Serialization;

namespace VideoOS.Platform.UI.Automation.AutomationPeers
{
    /// <summary>
    /// Custom Automation Peer implementation for UI Components.
    /// </summary>
    internal class VideoOSButtonBaseAutomationPeer : ButtonAutomationPeer, IValueProvider
    {
        internal VideoOSButtonBaseAutomationPeer(Button owner)
            : base(owner)
        { }

        /// <summary>
        /// A button with no usable name text is reported by its runtime type name instead of an
        /// empty string.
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
