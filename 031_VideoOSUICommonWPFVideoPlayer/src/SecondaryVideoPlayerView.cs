using System;
using System.Windows.Controls;
using VideoOS.UI.Common.WPF.VideoPlayer.Toolkit.VideoImage;

namespace VideoOS.UI.Common.WPF.VideoPlayer
{
    /// <summary>
    /// A second view of a player's video (a thumbnail, say), shown by its own presenter; the main
    /// player controls what plays. Close detaches it from the player.
    /// </summary>
    public class SecondaryVideoPlayerView : Grid
    {
        public event EventHandler Closed = delegate { };

        public SecondaryVideoPlayerView()
        {
            VideoImagePresenter = new VideoImagePresenter();
            Children.Add(VideoImagePresenter);
        }

        internal VideoImagePresenter VideoImagePresenter { get; }

        public void Close()
        {
            VideoImagePresenter.Close();
            Closed(this, EventArgs.Empty);
        }
    }
}
