using System;
using System.Collections.Generic;

using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.Utilities.Rects;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Portable.VideoChannel
{
    /// <summary>
    /// Stream data
    /// </summary>
    public class StreamData : RawData, IStreamData
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public StreamData()
        {
        }

        /// <summary>
        /// Get or set the stream type for the video data
        /// </summary>
        public StreamParamsHelper.StreamType StreamType { get; set; }

        /// <summary>
        /// Get or set the time when the stream was requested
        /// </summary>
        public DateTime RequestedTimeUTC { get; set; }

        /// <summary>
        /// Gets or sets the begin time in UTC time.
        /// </summary>
        /// <value>
        /// The begin time UTC.
        /// </value>
        public DateTime BeginTimeUtc { get; set; }

        /// <summary>
        /// Gets or sets the end time in UTC time (end of frame).
        /// </summary>
        /// <value>
        /// The end time UTC.
        /// </value>
        public DateTime EndTimeUtc { get; set; }

        /// <summary>
        /// Gets or sets the timestamp of the GOP prior to this frame
        /// </summary>
        /// <value>
        /// Timestamp of the GOS
        /// </value>
        public DateTime PrevTimeUtc { get; set; }
    }

    /// <summary>
    /// Helper methods for video Data
    /// </summary>
    public class VideoDataHelper
    {
        /// <summary>
        /// Call disposer of the VideoData. If video frame contains multiple videos the all are released.
        /// </summary>
        public static void DisposeFrame(IEnumerable<StreamData> videoDatas)
        {
            // A null sequence is ignored, and frames without a Disposer are skipped.
            if (videoDatas != null)
            {
                foreach (var iterVid in videoDatas)
                {
                    try
                    {
                        // Each disposer runs in its own try block, so one failure is logged and
                        // the remaining frames are still released.
                        iterVid.Disposer?.Invoke();
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.Log(LogContent.Error, "VideoDataHelper.DisposeFrame", ex.Message, null);
                    }
                }
            }
        }
    }
}
