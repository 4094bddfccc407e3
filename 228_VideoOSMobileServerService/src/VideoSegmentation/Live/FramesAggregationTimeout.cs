using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.VideoChannel;

namespace VideoOS.Mobile.Server.Service.VideoSegmentation.Live
{
    /// <summary>
    /// Groups frames by time, for minimal delay: every frame held goes out once the frames cover
    /// the timeout, or once the timeout has passed since the last group.
    /// </summary>
    internal class FramesAggregationTimeout
    {
        private readonly TimeSpan _timeout;

        public FramesAggregationTimeout(TimeSpan timeout)
        {
            _timeout = timeout;
        }

        public IReadOnlyList<GbdVideoData> Process(IList<GbdVideoData> frames, TimeSpan sinceLastGroup)
        {
            if (frames.Count == 0)
                return null;
            var covered = TimeSpan.FromMilliseconds(frames.Sum(frame => (long)frame.Duration));
            return covered >= _timeout || sinceLastGroup >= _timeout ? frames.ToList() : null;
        }
    }
}
