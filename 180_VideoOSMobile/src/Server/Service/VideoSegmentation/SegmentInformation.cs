using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;

using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Server.Service.VideoSegmentation
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    /// <summary>
    /// Keeps the initial information about the exported segment.
    /// </summary>
    public class SegmentInformation
    {
        [JsonIgnore]
        public DateTime FirstFrameUTC;
        public int FrameCount;
        public double Duration;
        public double Offset;
        public double Speed;
        public double[] FrameOffsets;
        public bool ContainsKeyFrame;

        /// <summary>
        /// Duration, but as uint
        /// </summary>
        [JsonIgnore]
        public uint DurationMs;

        /// <summary>
        /// Name of the file which will correspond to this initial segment.
        /// </summary>
        [JsonIgnore]
        public string FileName;

        /// <summary>
        /// Seek type
        /// </summary>
        [JsonIgnore]
        public PlaybackParamsHelper.SeekType Command;

        /// <summary>
        /// DateTime in original request
        /// </summary>
        [JsonIgnore]
        public DateTime? TargetDateTime;

        /// <summary>
        /// Raw stream type, H264, H265 etc.
        /// </summary>
        public RawDataType RawStreamType { get; set; }

        /// <summary>
        /// Where the client downloads the segment; the virtual camera sets it.
        /// </summary>
        public string Url;

        /// <summary>
        /// FirstFrameUTC as the client's time stamp.
        /// </summary>
        public long FirstFrameTimestampUTC;

        /// <summary>
        /// Builds the segment record from one group of frames; returns null when anything throws
        /// (an empty list fails at frames[0]), after logging it. Offset and Speed always start at
        /// 0.
        /// </summary>
        public static SegmentInformation FromVideoFrames(IReadOnlyList<GbdVideoData> frames)
        {
            SegmentInformation segmentInformation = null;

            try
            {
                var durationMs = GetGopDurationMs(frames);

                segmentInformation = new SegmentInformation
                {
                    Duration = (0.0f + durationMs) / 1000,
                    DurationMs = durationMs,
                    FrameCount = frames.Count,
                    FrameOffsets = frames.Select(x => (x.PicTimeUtc - x.SyncTimeUtc).TotalSeconds).ToArray(),
                    Offset = 0,
                    Speed = 0,
                    FirstFrameUTC = frames[0].PicTimeUtc,
                    FileName = frames[0].PicTimeUtc.ToMilisecString() + ".mp4",
                    RawStreamType = frames[0].GbdHeader.RawDataType(),
                    ContainsKeyFrame = frames.Any(f => f.IsSyncFrame==true)
                };
            }
            catch (Exception e)
            {
                Log.Exception(e);
            }

            return segmentInformation;
        }

        /// <summary>
        /// Span from the first to the last picture time plus the last frame's own duration, so the
        /// result reaches the end of the last frame. E.g. last picture 1960 ms after the first and
        /// lasting 40 ms gives 2000. Null or empty input, a null end frame, or any exception gives
        /// 0.
        /// </summary>
        public static uint GetGopDurationMs(IReadOnlyList<GbdVideoData> frames)
        {
            if (frames == null || frames.Count < 1)
            {
                return 0;
            }

            var lastFrame = frames.Last();
            var firstFrame = frames.First();

            if (firstFrame == null || lastFrame == null)
            {
                return 0;
            }

            uint result;
            try
            {
                // The cast drops fractional milliseconds of the span.
                result = (uint)(lastFrame.PicTimeUtc - firstFrame.PicTimeUtc).TotalMilliseconds + lastFrame.Duration;
            }
            catch (Exception e)
            {
                Log.Error("MfSegmenter.GetGopDuration()", e.Message);
                result = 0;
            }

            return result;
        }
    }
}
