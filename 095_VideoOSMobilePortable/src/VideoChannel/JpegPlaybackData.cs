using System;

namespace VideoOS.Mobile.Portable.VideoChannel
{
    /// <summary>
    /// JpegTrace playback specific timing and sequence details.
    /// </summary>
    public class RawPlaybackVideoData
    {
        /// <summary>
        /// True if there is known motion detected.
        /// </summary>
        public bool HasMotion;

        /// <summary>
        /// Media sequence id.
        /// </summary>
        public long SequenceNumber;

        /// <summary>
        /// Key-frame or media signature.
        /// </summary>
        public byte[] Signature;

        /// <summary>
        /// Current frame sequence time stamp (UTC).
        /// </summary>
        public DateTime NextDateTime;

        /// <summary>
        /// Previous frame sequence time stamp (UTC).
        /// </summary>
        public DateTime PreviousDateTime;
    }

    /// <summary>
    /// JpegTrace playback sync specific timings.
    /// </summary>
    public class RawPlaybackSyncData
    {
        /// <summary>
        /// True if this is a sync frame.
        /// </summary>
        public bool IsSyncFrame;

        /// <summary>
        /// Sync Next frame timestamp (UTC).
        /// </summary>
        public DateTime NextSyncTime;

        /// <summary>
        /// Sync Previous frame timestamp (UTC).
        /// </summary>
        public DateTime PreviousSyncTime;
    }

    /// <summary>
    /// Adds jpg live specific information to raw video data.
    /// </summary>
    public class JpegLiveCustomData
    {
        /// <summary>
        /// The property names match the DestHeight and DestWidth descriptions in VideoParamMask.
        /// </summary>
        public uint ResamplingMantisa { get; set; }
        /// <summary>
        /// Destination size in pixels, as requested through DstHeight and DstWidth.
        /// </summary>
        public int DestHeight { get; set; }
        public int DestWidth { get; set; }
    }
}
