using System.Windows.Automation.Peers;

namespace VideoOS.UI.Common.WPF.VideoPlayer.AutomationPeers
{
    /// <summary>
    /// Presents the video player to UI automation as one element named VideoPlayer.
    /// </summary>
    public class VideoPlayerAutomationPeer : UserControlAutomationPeer
    {
        public VideoPlayerAutomationPeer(VideoPlayer owner) : base(owner)
        {
        }

        protected override string GetClassNameCore()
        {
            return nameof(VideoPlayer);
        }

        protected override AutomationControlType GetAutomationControlTypeCore()
        {
            return AutomationControlType.Image;
        }
    }
}
