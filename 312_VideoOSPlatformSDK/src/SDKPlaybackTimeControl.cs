/*
 * Runs a playback clock for recorded video. A WinForms timer ticks every 40 ms and moves the
 * current time forward or backward by the elapsed wall-clock time multiplied by Speed. Each move
 * goes through InternalUpdateTime, which raises ChangeTime and then reports progress through the
 * sequence window. The Play, Speed and Time setters share the timer, the last-tick timestamp and
 * the skip-indicator timestamp. When looping is on, a time that falls outside the sequence window
 * wraps to the opposite bound, both in the Time setter and at the start of a tick. The class also
 * declares navigation events with protected raisers.
 */
using System;
using System.Windows.Forms;

namespace VideoOS.Platform.SDK
{
    internal class SDKPlaybackTimeControl
    {
        #region Private properties

        /// <summary>
        /// A Windows Forms timer, so Tick runs on the UI thread. Play enables it for any state
        /// except Stop, and Speed can also enable it. The tick handler does nothing while stopped
        /// or in CustomPlay.
        /// </summary>
        private Timer _updateTimer;

        /// <summary>
        /// Starts at the moment of construction. InternalUpdateTime writes it directly, which skips
        /// the checks in the Time setter.
        /// </summary>
        protected DateTime _time = DateTime.Now;
        private double _speed = 1;
        /// <summary>
        /// Wall-clock time of the last advance. Play resets it when playback starts, so the first
        /// tick measures only the time since play began and not the time spent stopped.
        /// </summary>
        private DateTime _lastUpdate;

        private PlayState _play;
        private bool _enablePlaybackSkipIndicator;
        private bool _playbackSpeedUpdateDisabled;

        /// <summary>
        /// The culture's long time pattern with ".fff" milliseconds added, built in the
        /// constructor.
        /// </summary>
        protected string _timePattern;

        protected double _baseWidth = 285;
        protected double _baseHeight = 227;
        protected double _dragLeft = 34;
        protected double _dragRight = 35;

        /// <summary>
        /// MinValue means no skip is being shown. The Time setter stamps it while playing, and
        /// switching to Stop or CustomPlay clears it.
        /// </summary>
        protected DateTime _playbackSkipIndicatorStartTime = DateTime.MinValue;
        private bool _CustomIgnoreSkip;

        /// <summary>
        /// The default bounds cover the whole DateTime range, so the sequence progress is a
        /// fraction of that range until SetSequence is called.
        /// </summary>
        private DateTime _sequenceStartTime = DateTime.MinValue;
        private DateTime _sequenceEndTime = DateTime.MaxValue;
        /// <summary>
        /// Nothing in this class sets this flag, so it stays false unless a subclass sets it. When
        /// true, both the Time setter and the tick keep the time inside the sequence bounds.
        /// </summary>
        protected bool _loopSequence;

        #endregion Private properties

        #region Public constructors

        internal SDKPlaybackTimeControl()
        {
            _updateTimer = new Timer();
            // 40 ms gives roughly 25 updates per second. The same value also stands in for the
            // elapsed time when no last-update timestamp exists yet.
            _updateTimer.Interval = 40;
            _updateTimer.Tick += _updateTimer_Tick;

            string timeSeparator = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.TimeSeparator;
            string defaultPattern = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.LongTimePattern;

            string newPattern = null;
            // Looks for the time separator followed by 's', which marks the start of the seconds
            // field. The milliseconds are inserted after the seconds so that any text after them,
            // such as an AM/PM designator, stays at the end.
            int pos = defaultPattern.IndexOf(timeSeparator + "s");
            if (pos >= 0)
            {
                // Example: "h:mm:ss tt" with separator ":" finds ":s" at 4. insertPoint starts at
                // 6 and skips the second 's' to reach 7, which gives "h:mm:ss.fff tt".
                int insertPoint = pos + timeSeparator.Length + 1;
                while (insertPoint < defaultPattern.Length && defaultPattern[insertPoint] == 's')
                    insertPoint++;
                newPattern = defaultPattern.Substring(0, insertPoint) + @".fff" + defaultPattern.Substring(insertPoint);
            }
            if (newPattern != null)
            {
                _timePattern = newPattern;
            }
            else
            {
                // If no seconds field follows a separator, the milliseconds go at the very end of
                // the pattern.
                _timePattern = defaultPattern + @".fff";
            }
        }

        #endregion Public constructors

        #region Public properties

        internal bool EnablePlaybackSkipIndicator
        {
            get { return _enablePlaybackSkipIndicator; }
            set { _enablePlaybackSkipIndicator = value; }
        }

        internal bool CustomIgnoreSkip
        {
            get => _CustomIgnoreSkip;
            // Raises CustomIgnoreSkipChanged on every assignment, even when the value does not
            // change.
            set {

                _CustomIgnoreSkip = value;
                OnCustomIgnoreSkipChanged(this, new EventArgs());
            }
        }

        internal PlayState Play
        {
            get { return _play; }
            set
            {
                // Assigning the current state does nothing, so no event is raised and the timer is
                // left as it is.
                if (value != _play)
                {
                    if (value == PlayState.Stop || value == PlayState.CustomPlay)
                    {
                        // Stop and CustomPlay cancel any pending skip indicator. Every other state
                        // restarts the elapsed-time measurement instead.
                        if (_playbackSkipIndicatorStartTime != DateTime.MinValue)
                        {
                            _playbackSkipIndicatorStartTime = DateTime.MinValue;
                        }
                    }
                    else
                    {
                        _lastUpdate = DateTime.Now;
                    }
                    _play = value;

                    // The state is stored before the timer is switched, because the timer reads
                    // the Play property. CustomPlay keeps the timer running even though the tick
                    // ignores that state.
                    _updateTimer.Enabled = Play != PlayState.Stop;
                    OnPlayStateChanged(this, new EventArgs());
                }
            }
        }

        internal double Speed
        {
            get { return _speed; }
            set
            {
                double newSpeed = value;
                // Values above 20 or below 0 are dropped silently, and no event is raised. Zero is
                // accepted, and the clock then stays still while playing.
                if (newSpeed > 20 || newSpeed < 0)
                    return;

                // time speed can only have "whole" values above or equal to 1
                if (newSpeed > 1)
                    newSpeed = (int)newSpeed;

                // Values above 1 are truncated, so 2.7 becomes 2, while fractions up to 1 are kept
                // as given, such as 0.25. The change test uses the adjusted value, so setting 2.9
                // while the speed is 2 changes nothing.
                if (_speed != newSpeed)
                {
                    _speed = newSpeed;
                    if (!_playbackSpeedUpdateDisabled)
                    {
                        // Turns the timer on even while stopped. This does no harm, because the
                        // tick checks IsPlying before it moves the time.
                        _updateTimer.Enabled = true;
                    }
                    OnPlaySpeedChanged(this, new EventArgs());
                }
            }
        }

        internal DateTime Time
        {
            get { return _time; }
            set
            {
                // Setting the same time does nothing. This includes the skip indicator and the
                // wrap check.
                if (_time != value)
                {
                    if (IsPlying)
                    {
                        if (EnablePlaybackSkipIndicator)
                        {
                            // While playing, an external jump marks the start of a skip indicator.
                            // The exception is CustomPlay when CustomIgnoreSkip is set.
                            if (Play != PlayState.CustomPlay || !CustomIgnoreSkip)
                            {
                                _playbackSkipIndicatorStartTime = DateTime.Now;
                            }
                        }
                    }

                    if (_loopSequence)
                    {
                        DateTime time = value;
                        // Wraps around: a time past the end goes to the start, and a time before
                        // the start goes to the end. For example, with a 10:00 to 10:10 window,
                        // setting 10:12 gives 10:00.
                        if (time > _sequenceEndTime)
                        {
                            PlayState prevPlay = Play;
                            // Briefly going to Stop stops the timer and clears the skip indicator
                            // that was just stamped. Restoring the earlier state raises
                            // PlayStateChanged twice and resets the elapsed-time base, so the next
                            // tick does not add the jump.
                            Play = PlayState.Stop;
                            InternalUpdateTime(_sequenceStartTime);
                            Play = prevPlay;
                        }
                        else if (time < _sequenceStartTime)
                        {
                            PlayState prevPlay = Play;
                            Play = PlayState.Stop;
                            InternalUpdateTime(_sequenceEndTime);
                            Play = prevPlay;
                        }
                        else
                        {
                            InternalUpdateTime(value);
                        }
                    }
                    else
                    {
                        InternalUpdateTime(value);
                    }
                }
            }
        }

        /// <summary>
        /// True for every state except Stop, CustomPlay included.
        /// </summary>
        internal bool IsPlying
        {
            get { return Play != PlayState.Stop; }
        }

        #endregion Public properties

        #region Public methods

        internal void StopPlayback()
        {
            // The timer is turned off directly because the Play setter does nothing when the state
            // is already Stop. A timer started by the Speed setter while stopped would otherwise
            // keep running.
            _updateTimer.Enabled = false;
            Play = PlayState.Stop;
        }

        /// <summary>
        /// The bounds are not checked. If end is not after start, progress is reported as 1.
        /// Progress is reported right away against the current time.
        /// </summary>
        internal void SetSequence(DateTime startTime, DateTime endTime)
        {
            _sequenceStartTime = startTime;
            _sequenceEndTime = endTime;
            SignalSequenceProgress();
        }

        #endregion Public methods

        #region Event handlers

        internal delegate void ChangeTimeEventHandler(object sender, ChangeTimeEventArgs e);

        private ChangeTimeEventHandler _onChangeTime;

        internal event ChangeTimeEventHandler ChangeTime
        {
            add { _onChangeTime += value; }
            remove { _onChangeTime -= value; }
        }

        /// <summary>
        /// Each raiser passes this as the sender and ignores its sender parameter. A raiser with no
        /// subscribers does nothing.
        /// </summary>
        protected virtual void OnChangeTime(object sender, ChangeTimeEventArgs e)
        {
            if (_onChangeTime != null)
            {
                _onChangeTime(this, e);
            }
        }

        private EventHandler _onCustomIgnoreSkipChanged;

        internal event EventHandler CustomIgnoreSkipChanged
        {
            add { _onCustomIgnoreSkipChanged += value; }
            remove { _onCustomIgnoreSkipChanged -= value; }
        }

        protected virtual void OnCustomIgnoreSkipChanged(object sender, EventArgs e)
        {
            if (_onCustomIgnoreSkipChanged != null)
            {
                _onCustomIgnoreSkipChanged(this, e);
            }
        }

        private EventHandler _onPlayStateChanged;

        internal event EventHandler PlayStateChanged
        {
            add { _onPlayStateChanged += value; }
            remove { _onPlayStateChanged -= value; }
        }

        protected virtual void OnPlayStateChanged(object sender, EventArgs e)
        {
            if (_onPlayStateChanged != null)
            {
                _onPlayStateChanged(this, e);
            }
        }

        private EventHandler _onPlaySpeedChanged;

        internal event EventHandler PlaySpeedChanged
        {
            add { _onPlaySpeedChanged += value; }
            remove { _onPlaySpeedChanged -= value; }
        }

        protected virtual void OnPlaySpeedChanged(object sender, EventArgs e)
        {
            if (_onPlaySpeedChanged != null)
            {
                _onPlaySpeedChanged(this, e);
            }
        }

        private EventHandler _onFirstImage;

        internal event EventHandler FirstImage
        {
            add { _onFirstImage += value; }
            remove { _onFirstImage -= value; }
        }

        protected virtual void OnFirstImage(object sender, EventArgs e)
        {
            if (_onFirstImage != null)
            {
                _onFirstImage(this, e);
            }
        }

        private EventHandler _onPreviousSequence;

        internal event EventHandler PreviousSequence
        {
            add { _onPreviousSequence += value; }
            remove { _onPreviousSequence -= value; }
        }

        protected virtual void OnPreviousSequence(object sender, EventArgs e)
        {
            if (_onPreviousSequence != null)
            {
                _onPreviousSequence(this, e);
            }
        }

        private EventHandler _onPreviousImage;

        internal event EventHandler PreviousImage
        {
            add { _onPreviousImage += value; }
            remove { _onPreviousImage -= value; }
        }

        protected virtual void OnPreviousImage(object sender, EventArgs e)
        {
            if (_onPreviousImage != null)
            {
                _onPreviousImage(this, e);
            }
        }

        private EventHandler _onNextImage;

        internal event EventHandler NextImage
        {
            add { _onNextImage += value; }
            remove { _onNextImage -= value; }
        }

        protected virtual void OnNextImage(object sender, EventArgs e)
        {
            if (_onNextImage != null)
            {
                _onNextImage(this, e);
            }
        }

        private EventHandler _onNextSequence;

        internal event EventHandler NextSequence
        {
            add { _onNextSequence += value; }
            remove { _onNextSequence -= value; }
        }

        protected virtual void OnNextSequence(object sender, EventArgs e)
        {
            if (_onNextSequence != null)
            {
                _onNextSequence(this, e);
            }
        }

        private EventHandler _onLatestImage;

        internal event EventHandler LatestImage
        {
            add { _onLatestImage += value; }
            remove { _onLatestImage -= value; }
        }

        protected virtual void OnLatestImage(object sender, EventArgs e)
        {
            if (_onLatestImage != null)
            {
                _onLatestImage(this, e);
            }
        }

        /// <summary>
        /// Raised after every time update and every SetSequence call. The payload is the position
        /// of the time inside the sequence window.
        /// </summary>
        internal event EventHandler<ProgressChangedEventArgs> SequenceProgressChanged;

        protected void OnLoopProgressChanged(float progress)
        {
            if (SequenceProgressChanged != null)
            {
                SequenceProgressChanged(this, new ProgressChangedEventArgs(progress));
            }
        }

        #endregion Event handlers

        #region Private and protected methods

        /// <summary>
        /// The central update path. It is used by the Time setter and by the tick, after any
        /// wrapping has been decided. It does not go through the Time setter's skip and loop logic.
        /// </summary>
        protected void InternalUpdateTime(DateTime time)
        {
            _time = time;
            OnChangeTime(this, new ChangeTimeEventArgs(_time));
            SignalSequenceProgress();
        }

        private void SignalSequenceProgress()
        {
            // Example: start 10:00, end 10:10, time 10:05 gives 0.5. A time outside the window
            // gives a value below 0 or above 1, and nothing clamps it.
            long endTicks = _sequenceEndTime.Ticks;
            long startTicks = _sequenceStartTime.Ticks;
            long nowTicks = Time.Ticks;
            // A zero or negative window length would divide by zero or flip the sign, so 1 is
            // reported instead.
            if (endTicks - startTicks > 0)
            {
                long timeDiff = nowTicks - startTicks;
                long seqDiff = endTicks - startTicks;
                float progress = (float)timeDiff / seqDiff;
                OnLoopProgressChanged(progress);
            }
            else
                OnLoopProgressChanged(1);
        }

        private void _updateTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // CustomPlay leaves the time to external code, even though the timer keeps
                // ticking.
                if (Play != PlayState.CustomPlay)
                {
                    if (IsPlying)
                    {
                        DateTime now = DateTime.Now;
                        double diff = 0;
                        if (_loopSequence)
                        {
                            // In case we are looping a sequence, and we are playing beyond
                            // the sequence, snap back and restart the play
                            if (Play == PlayState.Forward)
                            {
                                // Forward playback that has left the window in either direction
                                // restarts from the start. Reverse playback restarts from the end.
                                // The tick then returns without moving the time. Reassigning the
                                // state resets _lastUpdate, so the next tick counts from the snap.
                                if (Time > _sequenceEndTime ||
                                    Time < _sequenceStartTime)
                                {
                                    Play = PlayState.Stop;
                                    InternalUpdateTime(_sequenceStartTime);
                                    Play = PlayState.Forward;
                                    return;
                                }
                            }
                            else if (Play == PlayState.Reverse)
                            {
                                if (Time < _sequenceStartTime ||
                                    Time > _sequenceEndTime)
                                {
                                    Play = PlayState.Stop;
                                    InternalUpdateTime(_sequenceEndTime);
                                    Play = PlayState.Reverse;
                                    return;
                                }
                            }
                        }
                        // Media time moved, in DateTime ticks, is Speed times the elapsed
                        // milliseconds times 10,000 ticks per millisecond. For example, Speed 2
                        // over 40 ms gives 800,000 ticks, which is 80 ms of video.
                        if (_lastUpdate == DateTime.MinValue)
                        {
                            diff = Speed * _updateTimer.Interval * 10000.0d;
                        }
                        else
                        {
                            diff = Speed * (now - _lastUpdate).TotalMilliseconds * 10000.0d;
                        }
                        if (Play == PlayState.Forward)
                        {
                            // Here time is set without the loop check, so it can pass the sequence
                            // end by up to one step. The next tick then snaps it back.
                            InternalUpdateTime(Time + new TimeSpan((long)diff));
                        }
                        else
                        {
                            InternalUpdateTime(Time - new TimeSpan((long)diff));
                        }
                        // The timestamp is stored only after a successful move. If the move
                        // throws, the next tick measures from the older timestamp and covers the
                        // lost time.
                        _lastUpdate = now;
                    }
                }
            }
            catch (ArgumentOutOfRangeException){}
        }
        #endregion Private and protected methods
    }

    /// <summary>
    /// Carries the new current time sent with the ChangeTime event.
    /// </summary>
    internal class ChangeTimeEventArgs : EventArgs
    {
        private DateTime _time;

        internal ChangeTimeEventArgs(DateTime time)
        {
            _time = time;
        }

        internal DateTime Time { get { return _time; } }
    }

    /// <summary>
    /// Carries the sequence progress fraction sent with SequenceProgressChanged.
    /// </summary>
    internal class ProgressChangedEventArgs : EventArgs
    {
        internal float Progress { get; private set; }

        internal ProgressChangedEventArgs(float progress)
        {
            Progress = progress;
        }
    }
}
