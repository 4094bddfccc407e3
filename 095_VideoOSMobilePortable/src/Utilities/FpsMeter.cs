/*
 * Measures frame rate over a sliding time window. OnFrame queues the current UTC time, and every
 * read first drops timestamps older than the window, so Count and FPS reflect only recent frames.
 * One lock guards the queue for all of these. FpsMeterMeasureFake accepts the same calls and does
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Mobile.Portable.Utilities
{
    public class FpsMeter : IFpsMeter, IFpsMeterMeasure, IFramesCounter
    {
        private readonly TimeSpan _timeSpan;
        private readonly Queue<DateTime> _dateTimes;
        private DateTime _startTimeUtc;

        public int Count
        {
            get
            {
                lock (_dequeueLock)
                {
                    DequeueToCurrTime();
                    return _dateTimes.Count;
                }
            }
        }

        public double FPS
        {
            get
            {
                lock (_dequeueLock)
                {
                    // The divisor is the time elapsed since start, capped at the window. With a 2
                    // s window, 30 frames one second after start give 30 fps, and 60 frames in the
                    // last 2 s of a long run also give 30 fps.
                    var currTimespan = DequeueToCurrTime() - _startTimeUtc;
                    if (currTimespan > _timeSpan)
                        currTimespan = _timeSpan;
                    if (_dateTimes.Count == 0)
                        return 0;
                    // Reset clears queued frames and moves the start time, so the rate starts
                    // again from zero.
                    return _dateTimes.Count/(double) (currTimespan.TotalMilliseconds)*1000;
                }
            }
        }

        public double Fps => FPS;

        private readonly object _dequeueLock = new object();

        public FpsMeter(TimeSpan timespan)
        {
            _timeSpan = new TimeSpan(timespan.Ticks);
            _dateTimes = new Queue<DateTime>();
            InitStartTime();
        }

        public void InitStartTime()
        {
            _startTimeUtc = DateTime.UtcNow;
        }

        public void Reset()
        {
            lock (_dequeueLock)
            {
                _dateTimes.Clear();
                InitStartTime();
            }
        }

        public void OnFrame()
        {
            lock (_dequeueLock)
            {
                var currTime = DequeueToCurrTime();
                _dateTimes.Enqueue(currTime);
            }
        }

        private DateTime DequeueToCurrTime()
        {
            var currTime = DateTime.UtcNow;
            // Timestamps are queued in time order, so pruning can stop at the first one still
            // inside the window.
            while (_dateTimes.Count > 0 && (currTime - _dateTimes.ElementAt(0) > _timeSpan))
            {
                _dateTimes.Dequeue();
            }
            return currTime;
        }
    }

    public class FpsMeterMeasureFake : IFpsMeterMeasure
    {
        public void Reset()
        {
        }

        public void OnFrame()
        {
        }
    }
}
