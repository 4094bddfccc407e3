/*
 * Exposes a WPF radio button to UI Automation with a fallback name and a read-only Value pattern.
 * A blank automation name is replaced by the owner's runtime type name, and the Value text comes
 * from VideoOSAutomationPeerBase.GetValue called with a null second argument.
 */
using System;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using VideoOS.Platform.UI.Controls;
using VideoOS.Platform.UI.Controls.View;

namespace VideoOS.Platform.UI.Automation.AutomationPeers
{
    internal class VideoOSRadioButtonBaseAutomationPeer : RadioButtonAutomationPeer, IValueProvider
    {
        internal VideoOSRadioButtonBaseAutomationPeer(System.Windows.Controls.RadioButton owner) : base(owner)
        {
        }

        /// <summary>
        /// A null, empty or whitespace-only name falls back, so an unnamed derived type called
        /// OptionButton is reported as "OptionButton".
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
        /// Uses the runtime type, so a derived control reports its own type name and not
        /// RadioButton.
        /// </summary>
        protected override string GetClassNameCore()
        {
            return Owner.GetType().Name;
        }

        #region IValueProvider

        /// <summary>
        /// IsReadOnly is always true, so any automation client that tries to set the value gets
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
        /// Returns this peer for the Value pattern; every other pattern request goes to the base
        /// radio button peer.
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
