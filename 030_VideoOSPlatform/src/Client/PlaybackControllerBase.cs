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
        private readonly System.Collections.Generic.Dictionary<Guid, BrowseTimeInfo> _browseImageTimes = new System.Collections.Generic.Dictionary<Guid, BrowseTimeInfo>();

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

        /// <summary>
        /// Raised to move the viewers to the first, last, next or previous image, or to the next or
        /// previous sequence (BrowseBegin, BrowseEnd, BrowseNext, ...).
        /// </summary>
        public event EventHandler BrowseBeginEvent;
        public event EventHandler BrowseEndEvent;
        public event EventHandler BrowseNextEvent;
        public event EventHandler BrowsePreviousEvent;
        public event EventHandler BrowseNextSequenceEvent;
        public event EventHandler BrowsePreviousSequenceEvent;

        /// <summary>
        /// The application mode that the viewers on this controller take (playback unless set).
        /// </summary>
        public Mode Mode { get; set; } = Mode.ClientPlayback;

        public void BrowseBegin() { BrowseBeginEvent?.Invoke(this, EventArgs.Empty); }
        public void BrowseEnd() { BrowseEndEvent?.Invoke(this, EventArgs.Empty); }
        public void BrowseNext() { BrowseNextEvent?.Invoke(this, EventArgs.Empty); }
        public void BrowsePrevious() { BrowsePreviousEvent?.Invoke(this, EventArgs.Empty); }
        public void BrowseNextSequence() { BrowseNextSequenceEvent?.Invoke(this, EventArgs.Empty); }
        public void BrowsePreviousSequence() { BrowsePreviousSequenceEvent?.Invoke(this, EventArgs.Empty); }

        /// <summary>
        /// Moves the playback time to a time that a viewer reached (its shown image), stopping playback
        /// first when asked; listeners hear PlaybackTimeChangedEvent, not the goto event, so the
        /// viewers are not sent there again. An unchanged time is not announced.
        /// </summary>
        public void SetBrowseTime(DateTime browseTime, bool stopPlayback)
        {
            if (stopPlayback)
                PlaybackMode = PlaybackModeType.Stop;
            if (browseTime == _playbackTime)
                return;
            _playbackTime = browseTime;
            OnPlaybackTimeChanged(browseTime);
        }

        /// <summary>
        /// The times of a device's shown image and of the images before and after it, as its viewer
        /// reports them.
        /// </summary>
        public void SetBrowseImageTime(Guid deviceId, DateTime previousTime, DateTime currentTime, DateTime nextTime)
        {
            _browseImageTimes[deviceId] = new BrowseTimeInfo(deviceId, previousTime, currentTime, nextTime);
        }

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
