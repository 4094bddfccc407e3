#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Abstract class defining a playback controller, which can be used in the IPlayback interface to delegate the basic playback controls to this object.
    /// 
    /// The playback controller is in charge of all time related thing (like next, play reverse, changing the speed etc), while the rest of the playback logic 
    /// is handled by the class implementing IPlayback.
    /// 
    /// This is typically used for playing a sequence, where a thread/timer will call 'next'/'previous' at a certain speed.
    /// </summary>
	public abstract class PlaybackController
	{
		#region EventArgs
		/// <summary>
		/// Useful base class for having basic time information in event arguments.
		/// </summary>
		public class TimeEventArgs : System.EventArgs
		{
            /// <summary>
            /// Create a new TimeEventArgs with particular values
            /// </summary>
            /// <param name="time">The time of the event</param>
			public TimeEventArgs(DateTime time)
			{
				// The time is stored exactly as given, with no conversion between local time and
				// UTC, so listeners see whatever DateTimeKind the raiser used.
				_time = time;
			}

			/// <summary>
			/// The time of the event
			/// </summary>
			protected DateTime _time;

            /// <summary>
            /// The time 
            /// </summary>
            public virtual DateTime Time
            {
                // The property is virtual, so a derived argument class may compute the time
                // instead of returning the stored field.
                get { return _time;  } 
                // The setter lets a listener overwrite the time on a shared argument object, and
                // later listeners on the same raise will see the changed value.
                set { _time = value; }
            }
		}

        /// <summary>
        /// Useful base class for having playback mode information in event arguments.
        /// </summary>
        public class PlaybackModeEventArgs : System.EventArgs
        {
            /// <summary>
            /// Create a new PlaybackModeEventArgs with particular values
            /// </summary>
            /// <param name="playbackMode">The playback mode to have in the object</param>
            public PlaybackModeEventArgs(PlaybackModeType playbackMode)
            {
                // Custom is stored like any other mode; nothing in these arguments limits which
                // mode may be carried.
                _playbackMode = playbackMode;
            }

            /// <summary>
            /// The playback mode
            /// </summary>
            protected PlaybackModeType _playbackMode;

            /// <summary>
            /// The playback mode
            /// </summary>
            public virtual PlaybackModeType PlaybackMode
            {
                // The property is virtual, so a derived argument class may compute the mode
                // instead of returning the stored field.
                get { return _playbackMode; }
                // Any listener can change the mode here, and later listeners on the same raise
                // will see the changed value.
                set { _playbackMode = value; }
            }
        }

        /// <summary>
        /// Useful base class for having playback speed information in event arguments.
        /// </summary>
        public class PlaybackSpeedEventArgs : System.EventArgs
        {
            /// <summary>
            /// Create a new PlaybackSpeedEventArgs with particular values
            /// </summary>
            /// <param name="speed">The speed to have in the object</param>
            public PlaybackSpeedEventArgs(double speed)
            {
                // No range check is made, so zero, negative or NaN speeds pass through unchanged.
                _speed = speed;
            }

            /// <summary>
            /// The playback speed
            /// </summary>
            protected double _speed;

            /// <summary>
            /// The playback speed
            /// </summary>
            public virtual double Speed
            {
                // The property is virtual, so a derived argument class may compute the speed
                // instead of returning the stored field.
                get { return _speed; }
                // Assignments here are not validated either, so the speed can be set to any
                // double, including zero, negative or NaN.
                set { _speed = value; }
            }
        }

        /// <summary>
        /// Event arguments carrying the latest progress
        /// </summary>
        public class ProgressChangedEventArgs : EventArgs
        {
            /// <summary>
            /// Progress for the sequence-progress. Will be float.NaN if
            /// no progress information is available, ex. first loading update.
            /// </summary>
            public float Progress { get; private set; }

            /// <summary>
            /// The constructor is internal, so only code in this assembly can create progress
            /// arguments; derived controllers elsewhere can only pass on instances they already
            /// have.
            /// </summary>
            internal ProgressChangedEventArgs(float progress)
            {
                // The value may be float.NaN when no progress is known yet, such as the first
                // loading update, so listeners must test with float.IsNaN rather than comparing by
                // equality.
                Progress = progress;
            }
        }
        #endregion

        #region Associated classes
        /// <summary>
        /// BrowseTimeInfo is keeping information about times used to play both forward and reverse.
        /// </summary>
        protected class BrowseTimeInfo
        {
			/// <summary>
			/// Create a new BrowseTimeInfo with particular values
			/// </summary>
			/// <param name="deviceId">Device id</param>
			/// <param name="previousTime">Previous time</param>
			/// <param name="currentTime">Current time</param>
			/// <param name="nextTime">Next time</param>
            public BrowseTimeInfo(Guid deviceId, DateTime previousTime, DateTime currentTime, DateTime nextTime)
			{
				// No ordering of the three times is checked, so previous, current and next may be
				// equal or out of order if a caller supplies them that way.
				_deviceId = deviceId;
				_previousTime = previousTime;
				_currentTime = currentTime;
				_nextTime = nextTime;
			}

			/// <summary>
			/// Device id
			/// </summary>
            private Guid _deviceId;

			/// <summary>
			/// Previous time
			/// </summary>
            private DateTime _previousTime;

			/// <summary>
			/// Current time
			/// </summary>
            private DateTime _currentTime;

			/// <summary>
			/// Next time
			/// </summary>
            private DateTime _nextTime;

			/// <summary>
			/// Device id
			/// </summary>
            public Guid DeviceId
            {
                // Every property here has a public setter, so a BrowseTimeInfo shared between
                // callers can be changed after it was handed out.
                get { return _deviceId; }
                set { _deviceId = value; }
            }

			/// <summary>
			/// Previous time
			/// </summary>
            public DateTime PreviousTime
            {
                get { return _previousTime; }
                set { _previousTime = value; }
            }

			/// <summary>
			/// Current time
			/// </summary>
            public DateTime CurrentTime
            {
                get { return _currentTime; }
                set { _currentTime = value; }
            }

			/// <summary>
			/// Next time
			/// </summary>
            public DateTime NextTime
            {
                get { return _nextTime; }
                set { _nextTime = value; }
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Delegate for the Changed event
        /// </summary>
        public delegate void BrowseGotoChangedEventHandler(object sender, TimeEventArgs e);

        /// <summary>
        /// Delegate for the Changed event
        /// </summary>
        public delegate void BrowseTimeChangedEventHandler(object sender, TimeEventArgs e);

        /// <summary>
        /// Delegate for the PlaybackMode event
        /// </summary>
        public delegate void PlaybackModeChangedEventHandler(object sender, PlaybackModeEventArgs e);

        /// <summary>
        /// Currently used to indicate sequence-loading progress.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1070")]
        public virtual event EventHandler<ProgressChangedEventArgs> SequenceProgressChanged;
        #endregion

        /// <summary>
        /// Gets or sets the FQID of the object (the camera) that this playback instance plays
        /// </summary>
        public virtual FQID FQID { get; set; }

        /// <summary>
        /// Call Init before starting to use the instance.
        /// </summary>
        public virtual void Init()
        {
        }

        /// <summary>
        /// Call close when the parent instance is to closing
        /// </summary>
        public virtual void Close()
        {
        }

        /// <summary>
        /// One of the modes allowed for the playback controller to have, mimics PlayDirection
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "The build server incorrectly gives an error")]
        public enum PlaybackModeType { Forward, Stop, Reverse, Custom };

        /// <summary>
        /// Get and set the playback mode
        /// </summary>
        public virtual PlaybackModeType PlaybackMode { get; set; }

        /// <summary>
        /// Get and set the playback time
        /// </summary>
        /// <remarks>Use this to change the 'current playback time' inside the controller, will not trigger a 'next' event - use PlaybackTimeChanged for that</remarks>
        public virtual DateTime PlaybackTime { get; set; }

        /// <summary>
        /// Get and set the playback speed
        /// </summary>
        public virtual double PlaybackSpeed { get; set; }

        /// <summary>
        /// Decides if the playback should skip gaps in playback. When False, playback will stop as soon as a
        /// gap is detected, and playback will continue when time is back in a region where sequences is available.
        /// </summary>
        public virtual Boolean SkipGaps { get; set; }

        /// <summary>
        /// Set the sequence to play in, only necessary to set if this can be controlled at a higher level.
        /// </summary>
        /// <remarks>Default implementation does nothing.</remarks>
        public virtual void SetSequence(DateTime startTime, DateTime endTime)
        {
        }

        /// <summary>
        /// Same as PlaybackTime but used to trigger next / prev events 
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1070")]
        public virtual event EventHandler<TimeEventArgs> PlaybackTimeChangedEvent;

        /// <summary>
        /// An event to trigger when the playback mode changes
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1070")]
        public virtual event EventHandler<PlaybackModeEventArgs> PlaybackModeChangedEvent;

        /// <summary>
        /// A helper method of triggering the PlaybackModeChangedEvent event.
        /// </summary>
        /// <param name="playbackMode">The new playback mode</param>
        protected void OnPlaybackModeChangedEvent(PlaybackModeType playbackMode)
        {
            // A new argument object is created for every raise, so a listener that changes
            // PlaybackMode on it does not affect other raises. Listener exceptions propagate to
            // the caller.
            PlaybackModeChangedEvent?.Invoke(this, new PlaybackModeEventArgs(playbackMode));
        }

        /// <summary>
        /// A helper method of triggering the PlaybackTimeChangedEvent event.
        /// </summary>
        /// <param name="playbackTime">The playback time</param>
        protected void OnPlaybackTimeChanged(DateTime playbackTime)
        {
            // Unlike the progress event, exceptions from listeners here are not caught and reach
            // the caller that moved the playback time. This is the event that drives next and
            // previous steps; setting PlaybackTime alone never raises it.
            PlaybackTimeChangedEvent?.Invoke(this, new TimeEventArgs(playbackTime));
        }

        /// <summary>
        /// A helper method for triggering a SequenceProgressChanged event in a safe manner.
        /// </summary>
        /// <param name="e">The progress to pass on to the listeners</param>
        protected void OnSequenceProgressChanged(ProgressChangedEventArgs e)
        {
            // The delegate is copied to a local first so that a listener unsubscribing on another
            // thread between the null check and the call cannot leave a null to invoke.
            var handler = SequenceProgressChanged;
            if (handler != null)
            {
                // A throwing listener is caught here so a loading-progress update can never break
                // the code that reports it; the exception goes to the environment's exception
                // handler instead. Because the whole invocation list runs in one call, listeners
                // after the one that threw are not called for this update.
                try
                {
                    handler(this, e);
                }
                catch (Exception ex)
                {
                    // The text passed along names this class and event so the reported exception
                    // can be traced back to the progress notification.
                    EnvironmentManager.Instance.ExceptionHandler("PlaybackController::SequenceProgressChanged", ex);
                }
            }
        }
    }
}
