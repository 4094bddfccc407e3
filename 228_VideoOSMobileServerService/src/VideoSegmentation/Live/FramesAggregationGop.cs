using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.VideoChannel;

namespace VideoOS.Mobile.Server.Service.VideoSegmentation.Live
{
    /// <summary>
    /// Groups frames by GOP: a group is the frames before the next sync frame, so it goes out once
    /// the following GOP has begun. The time since the last group does not matter.
    /// </summary>
    internal static class FramesAggregationGop
    {
        public static IReadOnlyList<GbdVideoData> Process(IList<GbdVideoData> frames, TimeSpan sinceLastGroup)
        {
            for (var i = 1; i < frames.Count; i++)
            {
                if (frames[i].IsSyncFrame)
                    return frames.Take(i).ToList();
            }
            return null;
        }
    }
}
