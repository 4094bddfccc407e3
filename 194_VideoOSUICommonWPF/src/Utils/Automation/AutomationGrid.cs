using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace VideoOS.UI.Common.Automation
{
    /// <summary>
    /// A grid that UI automation sees with its children (a plain grid has no automation peer), as the other automation
    /// controls of this assembly (the video wall's monitor cells, 100).
    /// </summary>
    public class AutomationGrid : Grid
    {
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new FrameworkElementAutomationPeer(this);
        }
    }
}
