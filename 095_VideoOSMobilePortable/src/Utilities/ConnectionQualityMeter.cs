using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.Portable.Utilities
{
    /// <summary>
    /// Measures the frame rate and the bandwidth of a connection over a sliding window (the live and
    /// playback video sources, the video out channel).
    /// </summary>
    public class ConnectionQualityMeter
    {
        private readonly TimeSpan _window;
        private readonly FpsMeter _fpsMeter;
        private readonly Queue<KeyValuePair<DateTime, ulong>> _received = new Queue<KeyValuePair<DateTime, ulong>>();
        private readonly DateTime _startTimeUtc = DateTime.UtcNow;
        private readonly object _lock = new object();

        public ConnectionQualityMeter(TimeSpan window)
        {
            _window = window;
            _fpsMeter = new FpsMeter(window);
        }

        /// <summary>
        /// Counts the bytes of a piece of data, and a frame where it is one.
        /// </summary>
        public void OnDataReceived(ulong bytes, bool isFrame)
        {
            lock (_lock)
            {
                var now = DequeueToTime(DateTime.UtcNow);
                _received.Enqueue(new KeyValuePair<DateTime, ulong>(now, bytes));
            }
            if (isFrame)
            {
                _fpsMeter.OnFrame();
            }
        }

        /// <summary>
        /// Frames a second (in thousandths) and kilobytes a second within the window; before a whole
        /// window has passed, over the time since the start.
        /// </summary>
        public ConnectionQuality Quality
        {
            get
            {
                lock (_lock)
                {
                    var now = DequeueToTime(DateTime.UtcNow);
                    var span = now - _startTimeUtc;
                    if (span > _window)
                        span = _window;
                    var bytes = _received.Aggregate(0UL, (sum, item) => sum + item.Value);
                    var kiloBytesPerSecond = span.TotalSeconds > 0 ? bytes / 1024.0 / span.TotalSeconds : 0;
                    return new ConnectionQuality
                    {
                        FPSInTausents = (uint)(_fpsMeter.FPS * 1000),
                        BandwidthInKB = (uint)kiloBytesPerSecond,
                        BandwidthDecimalInKB = kiloBytesPerSecond
                    };
                }
            }
        }

        private DateTime DequeueToTime(DateTime now)
        {
            while (_received.Count > 0 && now - _received.Peek().Key > _window)
                _received.Dequeue();
            return now;
        }
    }
}
