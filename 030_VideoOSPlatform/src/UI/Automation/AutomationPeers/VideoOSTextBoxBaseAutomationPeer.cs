/*
 * Exposes a WPF text box to UI Automation, keeping the base text box behaviour but replacing a
 * blank automation name with the owner's runtime type name.
 */
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using VideoOS.Platform.UI.Controls;
using VideoOS.Platform.UI.Controls.View;

namespace VideoOS.Platform.UI.Automation.AutomationPeers
{
    internal class VideoOSTextBoxBaseAutomationPeer : System.Windows.Automation.Peers.TextBoxAutomationPeer
    {
        internal VideoOSTextBoxBaseAutomationPeer(System.Windows.Controls.TextBox owner)  : base(owner)
        {
        }

        /// <summary>
        /// Null, empty or whitespace names fall back, so an unnamed derived type called FilterBox
        /// is reported as "FilterBox".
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
    }
}
