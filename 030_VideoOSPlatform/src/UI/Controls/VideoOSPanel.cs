using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using VideoOS.Platform.UI.Automation.AutomationPeers;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A framed area that holds its content, such as a tree or a table.
    /// </summary>
    public sealed class VideoOSPanel : ContentControl
    {
        static VideoOSPanel()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSPanel), new FrameworkPropertyMetadata(typeof(VideoOSPanel)));
            ThemeManager.InitializeThemingSystem();
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new VideoOSPanelAutomationPeer(this);
        }
    }
}
