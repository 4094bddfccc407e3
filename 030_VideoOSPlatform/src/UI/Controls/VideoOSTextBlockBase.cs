using System.Windows.Automation.Peers;
using VideoOS.Platform.UI.Automation.AutomationPeers;
using VideoOS.Platform.UI.Controls.Internal;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Base of the VideoOS text blocks. Each derived text block takes its font and colours from its
    /// own style, chosen by its Appearance.
    /// </summary>
    public abstract class VideoOSTextBlockBase : TooltipSupportTextBlock
    {
        internal VideoOSTextBlockBase()
        {
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new VideoOSTextBlockBaseAutomationPeer(this);
        }
    }
}
