/*
 * Exposes a WPF text block to UI Automation, using the owner's runtime type name when no
 * automation name is set.
 */
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using VideoOS.Platform.UI.Controls;
using VideoOS.Platform.UI.Controls.View;

namespace VideoOS.Platform.UI.Automation.AutomationPeers
{
    internal class VideoOSTextBlockBaseAutomationPeer : System.Windows.Automation.Peers.TextBlockAutomationPeer
    {
        internal VideoOSTextBlockBaseAutomationPeer(System.Windows.Controls.TextBlock owner)  : base(owner)
        {
        }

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

        /// <summary>
        /// A text block counts as a control element only while it is visible, so hidden text blocks
        /// leave the control view of the automation tree.
        /// </summary>
        protected override bool IsControlElementCore()
        {
            return Owner.IsVisible;
        }
    }
}
