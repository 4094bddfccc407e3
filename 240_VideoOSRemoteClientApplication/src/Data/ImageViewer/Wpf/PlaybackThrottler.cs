using System;

namespace VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf
{
    /// <summary>
    /// Helper class for throttling the playback signals being sent to the image viewer wpf
    /// </summary>
    internal class PlaybackThrottler
    {
        /// <summary>
        /// Maximum interval between playback actions being passed on to the image viewer
        /// </summary>
        private static readonly TimeSpan MaxUpdatedSignalInterval = TimeSpan.FromSeconds(1);

        /// <summary>
        /// Time jump with less ticks than this will not be considered as time jump
        /// </summary>
        private static readonly TimeSpan TimeJumpDetectionThresshold = TimeSpan.FromMilliseconds(50);

        private double _speed;
        private DateTime _time = DateTime.MinValue;

        /// <summary>
        /// The time when the time was last updated
        /// </summary>
        private DateTime _timeUpdateTime = DateTime.MinValue;

        /// <summary>
        /// The time at which the last playback signal was sent to the image viewer
        /// </summary>
        private DateTime _lastUpdatedSignal = DateTime.MinValue;

        /// <summary>
        /// Check if it is time update the data in image viewer. If so, unconditionally UPDATE the time and speed values
        /// </summary>
        /// <returns>True if we should update it, false otherwise</returns>
        public bool SetPlaybackValues(DateTime time, double speed)
        {
            // While paused before and paused now, nothing moves, so neither a time change nor the
            // one-second interval sends a signal.
            if (Math.Abs(_speed) < 1E-10 && Math.Abs(speed) < 1E-10)
            {
                return false;
            }

            DateTime now = DateTime.Now;
            bool update = false;

            // A speed change always signals; the time base is reset so the next jump check
            // measures real time from this change.
            if (Math.Abs(_speed - speed) > 1E-10)
            {
                _speed = speed;
                _timeUpdateTime = now;

                update = true;
            }

            if (_time != time)
            {
                // Old values are kept because HasTimeJumped compares the previous time and update
                // stamp with the new ones.
                DateTime oldTime = _time;
                DateTime oldTimeUpdateTime = _timeUpdateTime;

                _time = time;
                _timeUpdateTime = now;

                if (HasTimeJumped(oldTime, oldTimeUpdateTime, _time, _timeUpdateTime, _speed))
                {
                    update = true;
                }
            }

            // Without a speed change or jump, a signal goes out at most once per second, and only
            // while playing.
            if (update || (now - _lastUpdatedSignal >= MaxUpdatedSignalInterval && Math.Abs(_speed) > 1E-10))
            {
                _lastUpdatedSignal = now;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Time
        /// </summary>
        public DateTime Time
        {
            get
            {
                return _time;
            }
        }

        /// <summary>
        /// Speed
        /// </summary>
        public double Speed
        {
            get
            {
                return _speed;
            }
        }

        private static bool HasTimeJumped(DateTime oldTime, DateTime oldTimeUpdateTime, DateTime newTime, DateTime newTimeUpdateTime, double speed)
        {
            // Expected drift is real elapsed ticks times speed; at speed 2 over 100 ms the time
            // should move 200 ms, so a move of 300 ms differs by 100 ms and counts as a jump,
            // while 230 ms does not.
            long timeDifference = Math.Abs(oldTime.Ticks - newTime.Ticks);
            long realTimeDifference = newTimeUpdateTime.Ticks - oldTimeUpdateTime.Ticks;

            // Speed may be negative for reverse play, so both sides are compared as magnitudes.
            if (Math.Abs(timeDifference - Math.Abs(realTimeDifference * speed)) > TimeJumpDetectionThresshold.Ticks)
            {
                return true;
            }

            return false;
        }
    }
}
