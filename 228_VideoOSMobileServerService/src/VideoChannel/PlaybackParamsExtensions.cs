using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    /// <summary>
    /// Where a playback stream starts: the request's values, or their defaults when it names none.
    /// </summary>
    internal static class PlaybackParamsExtensions
    {
        /// <summary>
        /// The requested start time, or now.
        /// </summary>
        public static DateTime GetStartTimeDefaultValue(this PlaybackParams playbackParams)
        {
            return playbackParams.CheckForMask(PlaybackParamsHelper.ParamMask.Time) ? playbackParams.Time : DateTime.UtcNow;
        }

        /// <summary>
        /// The requested seek type, or the frame nearest to the start time.
        /// </summary>
        public static PlaybackParamsHelper.SeekType GetSeekTypeDefaultValue(this PlaybackParams playbackParams)
        {
            return playbackParams.CheckForMask(PlaybackParamsHelper.ParamMask.SeekType) ? playbackParams.SeekType : PlaybackParamsHelper.SeekType.Nearest;
        }

        /// <summary>
        /// The requested time range, or null when the request names no begin and end.
        /// </summary>
        public static TimeRange GetTimeRange(PlaybackParams playbackParams)
        {
            return playbackParams.CheckForMask(PlaybackParamsHelper.ParamMask.TimeRangeMandatory)
                ? new TimeRange { Begin = playbackParams.TimeRangeBegin, End = playbackParams.TimeRangeEnd }
                : null;
        }
    }
}
