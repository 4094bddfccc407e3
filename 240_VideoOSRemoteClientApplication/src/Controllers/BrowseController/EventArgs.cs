using System;
using System.Diagnostics;


namespace VideoOS.RemoteClient.Application.Controllers.BrowseController
{
    /// <summary>
    /// Base class for EventArgs for situations where either the source of the event (ControllerController or View) or all events are interesting.
    /// </summary>
    public class SitedEventArgs : EventArgs
    {
        /// <summary>
        /// The setter is internal, so a forwarded argument can be flagged as external without
        /// building a new object.
        /// </summary>
        private bool _isFromLocalSource;

        /// <param name="isFromLocalSource">True means local source, false means external source.</param>
        public SitedEventArgs(bool isFromLocalSource)
        {
            _isFromLocalSource = isFromLocalSource;
        }

        /// <summary>
        /// True means local source, false means external source.
        /// </summary>
        public bool IsFromLocalSource
        {
            get { return _isFromLocalSource; }
            internal set { _isFromLocalSource = value; }
        }
    }

    /// <summary>
    /// Time is kept as given and never converted; the UTC rule rests on callers.
    /// </summary>
    [DebuggerDisplay("Time: {Time}")]
    public class TimeEventArgs : SitedEventArgs
    {
        /// <summary>
        /// Time is in UTC.
        /// </summary>
        protected DateTime _time;

        /// <param name="time">Time expected to be UTC.</param>
        /// <param name="isFromLocalSource"><t>True</t> means from local source, <t>false</t> means from external source.</param>
        public TimeEventArgs(DateTime time, bool isFromLocalSource) : base(isFromLocalSource)
        {
            _time = time;
        }

        /// <summary>
        /// Time in UTC.
        /// </summary>
        public virtual DateTime Time
        {
            get { return _time; }
            // The internal setter lets an argument object be reused with a new time; handlers
            // holding it may see the value change.
            internal set { _time = value; }
        }
    }

    /// <summary>
    /// TimeEventsArgs used by IBrowseTimeChangedProvider event TimeChanged.
    /// </summary>
    [DebuggerDisplay("Time: {Time} isTimerEvent: {IsTimerEvent}")]
    public class TimerTimeEventArgs : TimeEventArgs
    {
        /// <summary>
        /// IsTimerEvent has a private setter and can only be set here; it tells a handler how much
        /// delay to expect in Time.
        /// </summary>
        public TimerTimeEventArgs(DateTime time, bool isTimerEvent, bool isFromLocalSource) : base(time, isFromLocalSource)
        {
            IsTimerEvent = isTimerEvent;
        }

        /// <summary>
        /// <c>True</c> if the time is provided by the Timer and has about 5 milliseconds delay.<br/>
        /// <c>False</c> if the time is provided by network received from prior timer event and the TimeStamp of an image.
        /// May be as much as 200 milliseconds delay.
        /// </summary>
        public bool IsTimerEvent { get; private set; }
    }

    /// <summary>
    /// Carries the playback mode together with whether the change came from a local or external
    /// source.
    /// </summary>
    public class PlaybackModeEventArgs : SitedEventArgs
    {
        protected PlaybackModeType _playbackMode;

        /// <param name="playbackMode">Type of playback mode</param>
        /// <param name="isFromLocalSource">True means from local source, false means from external source.</param>
        public PlaybackModeEventArgs(PlaybackModeType playbackMode, bool isFromLocalSource) : base(isFromLocalSource)
        {
            _playbackMode = playbackMode;
        }

        /// <summary>
        /// Type of playback mode.
        /// </summary>
        public virtual PlaybackModeType PlaybackMode
        {
            get { return _playbackMode; }
            internal set { _playbackMode = value; }
        }
    }

    /// <summary>
    /// Speed is stored unchecked: 0.0 means stop, a negative value means reverse, for example -2.0
    /// plays backwards at double speed.
    /// </summary>
    public class PlaybackSpeedEventArgs : SitedEventArgs
    {
        protected double _speed;

        /// <param name="speed">Speed multiple for playback. 0.0 for Stop. negative values for Reverse.</param>
        /// <param name="isFromLocalSource">True means from local source, false means from external source.</param>
        public PlaybackSpeedEventArgs(double speed, bool isFromLocalSource) : base(isFromLocalSource)
        {
            _speed = speed;
        }

        /// <summary>
        /// Speed multiple for playback. 0.0 for Stop, negative values for Reverse.
        /// </summary>
        public virtual double Speed
        {
            get { return _speed; }
            internal set { _speed = value; }
        }
    }
}
