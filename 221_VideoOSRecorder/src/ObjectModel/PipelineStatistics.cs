using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Recorder.ObjectModel
{
    // WORKING:
    // - store last N total summed GOP stats in a list
    // - add new stat GOP and remove old, only store up to enough GOPs to calculate min 10 sec
    // - get stat:
    // 1. sum GOP stats (begin/end timestamp diff, size data)
    // 2. calculate bitrate: total size * 8 / (total end - total begin timestamp in seconds)
    // 3. calculate fps: total frames over time
    // 4. calculate average frame size: total size / total frames
    internal sealed class PipelineStatistics
    {
        private readonly object _statLock = new object();

        private readonly List<GopInfo> _gopList = new List<GopInfo>();

        private readonly List<GopInfo> _gopUnusedList = new List<GopInfo>();

        private const int MinGopCount = 2;
        private static readonly TimeSpan MinStatSpan = TimeSpan.FromSeconds(10);

        public void AddGopInfo(DateTime beginTimestamp, DateTime endTimestamp, int frameCount, ulong dataSize)
        {
            lock (_statLock)
            {
                GopInfo gi = null;
                var unusedGi = _gopUnusedList.FirstOrDefault();
                if (unusedGi != null)
                {
                    _gopUnusedList.Remove(unusedGi);
                    unusedGi.SetInfo(beginTimestamp, endTimestamp, frameCount, dataSize);
                    gi = unusedGi;
                }
                else
                {
                    gi = new GopInfo(beginTimestamp, endTimestamp, frameCount, dataSize);
                }
                _gopList.Add(gi);
                // Trims only while more than MinGopCount remain, so at least two GOPs are always
                // kept.
                while (_gopList.Count > MinGopCount && _gopList.Last().BeginTimestamp - _gopList.First().BeginTimestamp > MinStatSpan)
                {
                    GopInfo rgi = _gopList.First();
                    _gopList.Remove(rgi);
                    _gopUnusedList.Add(rgi);
                }
            }
        }

        public void Reset()
        {
            lock (_statLock)
            {
                _gopUnusedList.AddRange(_gopList);
                _gopList.Clear();
            }
        }

        /// <summary>
        /// Works on a copy so the arithmetic runs outside the lock.
        /// </summary>
        public PipelineStatisticsData GetStatistics()
        {
            DateTime tsBegin = DateTime.MinValue;
            DateTime tsEnd = DateTime.MinValue;
            ulong totalSize = 0;
            ulong totalFrameCount = 0;

            var sd = new PipelineStatisticsData();

            var gopListCopy = new List<GopInfo>();

            lock (_statLock)
            {
                _gopList.ForEach((gi) =>
                    {
                        gopListCopy.Add(new GopInfo(gi.BeginTimestamp, gi.EndTimestamp, gi.FrameCount, gi.DataSize));
                    });
            }

            if (gopListCopy.Count >= MinGopCount)
            {
                int i = 0;
                foreach (var gi in gopListCopy)
                {
                    if (i == 0)
                    {
                        tsBegin = gi.BeginTimestamp;
                    }
                    // The span runs from the first begin to the last begin, so the last GOP's size
                    // and frames are left out to keep data and time consistent. With GOPs starting
                    // at 0 s and 2 s, where the first holds 50 frames and 500000 bytes, the result
                    // is 25 fps and 2000000 bit/s.
                    tsEnd = gi.BeginTimestamp;

                    if (i < gopListCopy.Count - 1)
                    {
                        totalSize += gi.DataSize;
                        totalFrameCount += Convert.ToUInt64(gi.FrameCount);
                    }
                    i++;
                }
                double totalSeconds = (tsEnd - tsBegin).TotalSeconds;
                sd.BitsPerSecond = (ulong)(((double)totalSize / totalSeconds) * 8);

                // Old GOP's might age enough thus that the result of this calculation gets truncated due to rounding errors.
                // Thus the FPS property is also being provided as a double.
                sd.FramesPerSecond = (double)totalFrameCount / totalSeconds;
                // Integer division, so the average frame size is rounded down.
                sd.AverageFrameSizeInBytes = totalSize / totalFrameCount;
            }
            return sd;
        }
    }
}
