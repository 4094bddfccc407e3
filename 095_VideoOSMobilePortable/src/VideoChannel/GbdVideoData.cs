/*
 * Parses a GBD frame: the first 32 bytes are read as a GbdHeader, and the rest is exposed as a
 * ByteBuffer payload. Header fields are byte-swapped on little-endian hosts. Flag bit 0 marks a
 * sync frame, and both header timestamps become UTC DateTimes. Setting NextFrameTimeUtc derives
 * Duration from PicTimeUtc, so PicTimeUtc must already hold its final value. FromVideoData builds
 * a frame back from generic video data, the reverse direction of ToVideoData.
 */
using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Binary;

namespace VideoOS.Mobile.Portable.VideoChannel
{
    public interface IGbdVideoData : IVideoDataRaw
    {
        DateTime SyncTimeUtc { get; set; }
        DateTime PicTimeUtc { get; set; }
        DateTime NextFrameTimeUtc { get; set; }

        uint Duration { get; set; }

        bool IsSyncFrame { get; set; }
    }

    public class GbdVideoData : VideoDataRaw, IGbdVideoData
    {
        private const int GbdHeaderLength = 32;
        public const int GbdCodecH264 = 10;
        public const int GbdCodecJpeg = 1;
        public const int GbdCodecH265 = 14;
        /// <summary>
        /// Has no case in the RawDataType mapping, so such frames map to Unsupported.
        /// </summary>
        public const int GbdCodecMxpeg = 128;

        public DateTime SyncTimeUtc { get; set; }
        public DateTime PicTimeUtc { get; set; }

        private DateTime _nextFrameTimeUtc;
        public DateTime NextFrameTimeUtc
        {
            get => _nextFrameTimeUtc;
            set
            {
                _nextFrameTimeUtc = value;
                // A next time earlier than PicTimeUtc leaves Duration unchanged. Pic 10:00:00.000
                // and next 10:00:00.040 give Duration 40; the cast drops fractions of a
                // millisecond.
                if (_nextFrameTimeUtc >= PicTimeUtc)
                {
                    Duration = (uint)(_nextFrameTimeUtc - PicTimeUtc).TotalMilliseconds;
                }
            }
        }
        public uint Duration { get; set; }

        public bool IsSyncFrame { get; set; }
        public GbdHeader GbdHeader { get; private set; }

        public ByteBuffer ByteBuffer { get; private set; }

        private void AssignFrame(byte[] frame)
        {
            // On return here, ByteBuffer and GbdHeader stay unset and the times stay at their
            // defaults.
            if (frame == null || frame.Length < GbdHeaderLength)
            {
                return;
            }

            try
            {
                // The payload begins after the header; a 1032-byte frame gives a 1000-byte payload
                // at offset 32.
                ByteBuffer = new ByteBuffer(frame, GbdHeaderLength, frame.Length - GbdHeaderLength);
                byte[] aByteData = new byte[GbdHeaderLength];
                Buffer.BlockCopy(frame, 0, aByteData, 0, GbdHeaderLength);
                GbdHeader gbdHeader = BinaryFrameHeaderHelper.Instance.ReadStruct<GbdHeader>(aByteData);
                // Swapping only on little-endian hosts means the header fields arrive
                // most-significant byte first.
                if (BitConverter.IsLittleEndian)
                {
                    gbdHeader.CodecType = Utilities.EndiansInvertor.Invert(gbdHeader.CodecType);
                    gbdHeader.Flags = Utilities.EndiansInvertor.Invert(gbdHeader.Flags);
                    gbdHeader.TimestampSync = Utilities.EndiansInvertor.Invert(gbdHeader.TimestampSync);
                    gbdHeader.TimestampPic = Utilities.EndiansInvertor.Invert(gbdHeader.TimestampPic);
                }

                IsSyncFrame = 1 == (gbdHeader.Flags & 0x1);
                SyncTimeUtc = Utilities.TimeConverter.FromLong((long)gbdHeader.TimestampSync);
                PicTimeUtc = Utilities.TimeConverter.FromLong((long)gbdHeader.TimestampPic);
                // Assigned last, so an exception in an earlier step leaves GbdHeader unset, while
                // ByteBuffer may already be set.
                GbdHeader = gbdHeader;
            }
            catch (Exception exception)
            {
                // The error is logged and not rethrown, so the constructor still returns a partly
                // filled object.
                Log.Logger.Instance.Log(Log.LogContent.Error, "GBDVideoData.AssignFrame", exception.Message);
            }
        }

        public GbdVideoData(byte[] gbdFrame)
        {
            AssignFrame(gbdFrame);
        }

        public static GbdVideoData FromVideoData(IVideoData vd)
        {
            // The initializer runs after the constructor has parsed PicTimeUtc from the content,
            // so NextFrameTimeUtc = EndTimeUtc yields Duration as EndTimeUtc minus the header's
            // picture time.
            return new GbdVideoData(vd.Content)
            {
                BeginTimeUtc = vd.BeginTimeUtc,
                EndTimeUtc = vd.EndTimeUtc,
                NextFrameTimeUtc = vd.EndTimeUtc,
                StreamType = Params.StreamParamsHelper.StreamType.Unknown,
                RawVideo = new RawVideoData
                {
                    PrivacyMask = vd.RawVideo?.PrivacyMask
                },
                Disposer = vd.Disposer
            };
        }
    }
}
