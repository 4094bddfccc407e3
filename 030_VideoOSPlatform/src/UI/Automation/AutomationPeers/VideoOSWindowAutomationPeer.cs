/*
 * Exposes a WPF window to UI Automation with a fallback name and a read-only Value pattern. A
 * blank window name is replaced by the owner's runtime type name, and the Value text comes from
 * VideoOSAutomationPeerBase.GetValue with a null second argument.
 */
using System;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using VideoOS.Platform.UI.Controls;
using VideoOS.Platform.UI.Controls.View;

namespace VideoOS.Platform.UI.Automation.AutomationPeers
{
    internal class VideoOSWindowAutomationPeer : WindowAutomationPeer, IValueProvider
    {
        internal VideoOSWindowAutomationPeer(System.Windows.Window owner)  : base(owner)
        {
        }

        /// <summary>
        /// Null, empty or whitespace-only names fall back, so an untitled derived window called
        /// MainShell is reported as "MainShell".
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

        protected override string GetClassNameCore()
        {
            return Owner.GetType().Name;
        }

        #region IValueProvider

        /// <summary>
        /// IsReadOnly is true, so setting the value through automation always throws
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
        /// This peer answers the Value pattern; all other patterns stay with the base window peer.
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
