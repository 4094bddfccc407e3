/*
 * Exposes a WPF toggle button to UI Automation, keeping its toggle behaviour while adding a
 * fallback name and a read-only Value pattern. The Value text comes from
 * VideoOSAutomationPeerBase.GetValue with the owner and a null second argument.
 */
using System;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using VideoOS.Platform.UI.Controls;
using VideoOS.Platform.UI.Controls.View;

namespace VideoOS.Platform.UI.Automation.AutomationPeers
{
    internal class VideoOSToggleButtonBaseAutomationPeer : ToggleButtonAutomationPeer, IValueProvider
    {
        internal VideoOSToggleButtonBaseAutomationPeer(System.Windows.Controls.Primitives.ToggleButton owner) : base(owner)
        {
        }

        /// <summary>
        /// When the base name is null, empty or whitespace, the owner's runtime type name is used,
        /// so clients never get a blank name.
        /// </summary>
        protected override string GetNameCore()
        {
            var name = base.GetNameCore();
            if (!string.IsNullOrWhiteSpace(name))
            {
                return name;
            }
            return GetClassNameCore();
        }

        /// <summary>
        /// Uses the concrete runtime type, so a derived toggle button reports its own type name.
        /// </summary>
        protected override string GetClassNameCore()
        {
            return Owner.GetType().Name;
        }

        #region IValueProvider

        /// <summary>
        /// IsReadOnly is true, and any attempt to set the value through automation throws
        /// InvalidOperationException.
        /// </summary>
        public void SetValue(string value)
        {
            throw new InvalidOperationException();
        }

        public string Value => VideoOSAutomationPeerBase.GetValue(Owner, null);


        public bool IsReadOnly => true;

        #endregion

        #region AutomationPeer overrides

        /// <summary>
        /// The Value pattern is answered by this peer; other patterns, such as toggling, are left
        /// to the base peer.
        /// </summary>
        public override object GetPattern(PatternInterface patternInterface)
        {
            if (patternInterface == PatternInterface.Value)
            {
                return this;
            }

            return base.GetPattern(patternInterface);
        }
        #endregion
    }
}
