using System.Windows.Automation.Peers;
using System.Windows.Controls;
using VideoOS.Platform.UI.Automation.AutomationPeers;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Base of the frames around an input control, which is given as their content.
    /// </summary>
    public abstract class VideoOSInputControlBase : ContentControl
    {
        internal VideoOSInputControlBase()
        {
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new VideoOSInputControlBaseAutomationPeer(this);
        }
    }
}
