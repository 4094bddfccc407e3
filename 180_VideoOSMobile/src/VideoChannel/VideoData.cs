/*
 * Carries one received video item: its payload bytes, the time span it covers and its stream type,
 * plus optional blocks of transcoding, raw live, raw playback and sync metadata. Each block is its
 * own class with plain settable members. The shown code sets no rule on which blocks are filled.
 */
using System;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.VideoChannel
{
    public class VideoData
    {
        public VideoParamsHelper.StreamType StreamType { get; set; }

        public byte[] Content { get; set; }
        public DateTime BeginTime { get; set; }
        public DateTime EndTime { get; set; }

        public TranscodedVideoData Transcoded { get; set; }

        public RawVideoData RawVideo { get; set; }

        public RawPlaybackVideoData RawPlayback { get; set; }

        public RawPlaybackSyncData RawSyncData { get; set; }

        // Be aware that video data may contains some unmanaged data and we have to explicitly deallocate them after receipt
        public IDisposable Disposable { get; set; }
    }

    /// <summary>
    /// Output size and cropping of a transcoded frame, together with the source dimensions and the
    /// resampling tag.
    /// </summary>
    public class TranscodedVideoData
    {
        public int Height { get; set; }
        public int Width { get; set; }
        public bool CroppingDefined { get; set; }
        public FloatRectExt CroppingRectangle { get; set; }
        public int SourceHeight { get; set; }
        public int SourceWidth { get; set; }
        public int ResamplingTag { get; set; }
    }

    public class RawVideoData
    {
        public string PrivacyMask;
    }

    /// <summary>
    /// Per-frame playback details: a motion flag, a sequence number, signature bytes and the times
    /// of the neighbouring frames.
    /// </summary>
    public class RawPlaybackVideoData
    {
        public bool HasMotion;
        public long SequenceNumber;
        public byte[] Signature;
        public DateTime NextDateTime;
        public DateTime PreviousDateTime;
    }

    public class RawPlaybackSyncData
    {
        public bool IsSyncFrame;
        public DateTime NextSyncTime;
        public DateTime PreviousSyncTime;
    }
}
