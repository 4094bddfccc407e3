using System.Windows;
using System.Windows.Automation.Peers;
using VideoOS.Platform.UI.Automation.AutomationPeers;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A window of the VideoOS look; automation names an unnamed one by its type.
    /// </summary>
    public class VideoOSWindow : Window
    {
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new VideoOSWindowAutomationPeer(this);
        }
    }
}
