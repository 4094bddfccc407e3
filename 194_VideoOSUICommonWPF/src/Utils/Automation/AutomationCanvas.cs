using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.Utils.Automation
{
    /// <summary>
    /// A canvas that UI automation sees (a plain panel has no automation peer), so that the parts
    /// drawn on it, such as the PTZ buttons and overlay shapes, can be found by their names.
    /// </summary>
    public class AutomationCanvas : Canvas
    {
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new FrameworkElementAutomationPeer(this);
        }
    }
}
