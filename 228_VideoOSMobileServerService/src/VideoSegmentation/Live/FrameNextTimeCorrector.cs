/*
 * Decides, for each pair of consecutive frames offered by the frames aggregator, whether the later
 * frame is added or skipped, and stretches the earlier frame's next-frame time so it is never
 * before its own picture time.
 */
using System;
using VideoOS.Mobile.Portable.VideoChannel;

namespace VideoOS.Mobile.Server.Service.VideoSegmentation.Live
{
    static class FrameNextTimeCorrector
    {
        public static FramesAggregator<GbdVideoData>.FrameProcess OnPrevNextFrame(GbdVideoData prevFrame, GbdVideoData nextFrame)
        {
            if (prevFrame == null)
                return FramesAggregator<GbdVideoData>.FrameProcess.AddFrame;

            // A missing next frame, or one repeating both timestamps of the previous frame, is
            // skipped as a duplicate.
            if (nextFrame == null || (prevFrame.PicTimeUtc == nextFrame.PicTimeUtc && prevFrame.NextFrameTimeUtc == nextFrame.NextFrameTimeUtc))
                return FramesAggregator<GbdVideoData>.FrameProcess.SkipFrame;

            // Example: prev at 10s, next at 9s gives NextFrameTimeUtc 10s.
            prevFrame.NextFrameTimeUtc = new DateTime(Math.Max(prevFrame.PicTimeUtc.Ticks, nextFrame.PicTimeUtc.Ticks));
            return FramesAggregator<GbdVideoData>.FrameProcess.AddFrame;
        }
    }
}
