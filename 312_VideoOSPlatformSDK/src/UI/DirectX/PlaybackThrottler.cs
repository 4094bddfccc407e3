/*
 * Decides when a playback report should refresh the UI. SetPlaybackValues stores the latest media
 * time and speed with the local clock time they arrived. It returns true on a speed change, or on
 * a time change that HasTimeJumped finds inconsistent with the speed. Otherwise it returns true at
 * most once per second while playing.
 */
using System;

namespace VideoOS.Platform.SDK.UI.DirectX
{
    internal class PlaybackThrottler
    {
        private DateTime _time = DateTime.MinValue;
        private DateTime _timeUpdateTime = DateTime.MinValue;
        private double _speed;
        private DateTime _lastUpdatedSignal = DateTime.MinValue;

        private static readonly TimeSpan MaxUpdatedSignalInterval = TimeSpan.FromSeconds(1.0d);
        private static readonly TimeSpan TimeJumpDetectionThresshold = TimeSpan.FromMilliseconds(50.0d);

        public bool SetPlaybackValues(DateTime time, double speed)
        {
            // Old and new speed both near zero means paused: the call returns before storing the
            // time, so while paused Time stays unchanged and nothing is signalled.
            if(Math.Abs(_speed) < 0.0000000001d && Math.Abs(speed) < 0.0000000001d)
            {
                // No change
                return false;
            }

            DateTime now = DateTime.Now;
            bool updatedSignal = false;
            if(Math.Abs(_speed - speed) > 0.0000000001d)
            {
                _speed = speed;
                _timeUpdateTime = now;

                updatedSignal = true;
            }

            if(_time != time)
            {
                DateTime oldTime = _time;
                DateTime oldTimeUpdateTime = _timeUpdateTime;

                _time = time;
                _timeUpdateTime = now;

                if(HasTimeJumped(oldTime, oldTimeUpdateTime, _time, _timeUpdateTime, _speed))
                {
                    // In this case, we'll want to update the UI right away
                    updatedSignal = true;
                }
            }

            // While speed is non-zero, a second or more since the last true result forces a
            // refresh even without a change.
            if(updatedSignal || (now - _lastUpdatedSignal >= MaxUpdatedSignalInterval && Math.Abs(_speed) > 0.0000000001d))
            {
                _lastUpdatedSignal = now;
                return true;
            }
            return false;
        }

        private static bool HasTimeJumped(DateTime oldTime, DateTime oldTimeUpdateTime, DateTime newTime, DateTime newTimeUpdateTime, double speed)
        {
            long oldNewTimeDiffTicks = Math.Abs(oldTime.Ticks - newTime.Ticks);
            long newTimeUpdateTimeDiffTicks = (newTimeUpdateTime.Ticks - oldTimeUpdateTime.Ticks);

            // Example at speed 2.0: 100 ms of wall time predicts 200 ms of media time. A reported
            // move of 210 ms is 10 ms off and normal; a move of 1 s is 800 ms off, over 50 ms, so
            // it counts as a jump.
            if(Math.Abs(oldNewTimeDiffTicks - Math.Abs(newTimeUpdateTimeDiffTicks * speed)) > TimeJumpDetectionThresshold.Ticks)
            {
                // The displayed new data time and the resulting new diplayed time after the dispatcher returned differs by more than can be explained by normal asyncronousness
                // Let's react quickly.
                return true;
            }
            return false;
        }

        public DateTime Time { get { return _time; } }
        public double Speed { get { return _speed; } }
    }
}
