using System;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// A playback controller that keeps its mode, time and speed and tells its listeners when they
    /// change: the mode and speed events when set, and the browse goto event when the playback time is
    /// set (a jump to that time). The SDK's playback controllers derive from it.
    /// </summary>
    public class PlaybackControllerBase : PlaybackController
    {
        private PlaybackModeType _playbackMode = PlaybackModeType.Stop;
        private DateTime _playbackTime = DateTime.MinValue;
        private double _playbackSpeed = 1.0;

        public PlaybackControllerBase()
        {
        }

        /// <summary>
        /// Raised when the playback speed is set.
        /// </summary>
        public event EventHandler<PlaybackSpeedEventArgs> PlaybackSpeedChangedEvent;

        /// <summary>
        /// Raised when the playback time is set, with the time to go to.
        /// </summary>
        public event BrowseGotoChangedEventHandler BrowseGotoEvent;

        public override PlaybackModeType PlaybackMode
        {
            get { return _playbackMode; }
            set
            {
                _playbackMode = value;
                OnPlaybackModeChangedEvent(value);
            }
        }

        public override DateTime PlaybackTime
        {
            get { return _playbackTime; }
            set
            {
                _playbackTime = value;
                BrowseGotoEvent?.Invoke(this, new TimeEventArgs(value));
            }
        }

        public override double PlaybackSpeed
        {
            get { return _playbackSpeed; }
            set
            {
                _playbackSpeed = value;
                PlaybackSpeedChangedEvent?.Invoke(this, new PlaybackSpeedEventArgs(value));
            }
        }
    }
}
