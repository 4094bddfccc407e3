/*
 * Extends the window peer for dialogs with a read-only Value pattern. GetPattern returns this peer
 * for Value and leaves the window patterns to WindowAutomationPeer. Value holds the owning window
 * serialized by the shared helper with no path patterns, and SetValue throws
 * InvalidOperationException.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using VideoOS.Platform.UI.Automation.Serialization;

namespace VideoOS.Platform.UI.Automation.AutomationPeers
{
    /// <summary>
    /// Custom Automation Peer implementation for UI Components.
    /// </summary>
    internal class VideoOSDialogAutomationPeer : WindowAutomationPeer, IValueProvider
    {
        internal VideoOSDialogAutomationPeer(Window owner)
            : base(owner)
        { }

        /// <summary>
        /// A window whose name comes back blank, for example one without a title, is named after
        /// its runtime type.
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
