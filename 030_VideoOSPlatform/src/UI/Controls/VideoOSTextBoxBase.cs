using System.Windows.Automation.Peers;
using System.Windows.Controls;
using VideoOS.Platform.UI.Automation.AutomationPeers;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Base of the VideoOS text boxes; the sizes differ only in their styles.
    /// </summary>
    public abstract class VideoOSTextBoxBase : TextBox
    {
        internal VideoOSTextBoxBase()
        {
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new VideoOSTextBoxBaseAutomationPeer(this);
        }
    }
}
