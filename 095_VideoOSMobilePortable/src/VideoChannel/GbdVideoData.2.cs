/*
 * Builds a video frame from a GBD-packed buffer. The first 32 bytes are read as a GBDHeader, with
 * big-endian fields swapped on little-endian hosts, and the rest becomes Content. The header's
 * flags and timestamps give IsSyncFrame and the sync and picture times. Setting NextFrameTimeUTC
 * once PicTimeUTC is known derives Duration.
 */
using System;
using System.Runtime.InteropServices;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.VideoChannel.Binary;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Portable.VideoChannel
{
    public class GBDVideoData : VideoData
    {
        public static readonly int GbdCodecH264 = 10;

        private const int GbdHeaderLength = 32;

        public DateTime SyncTimeUTC { get; set; }
        public DateTime PicTimeUTC { get; set; }

        private DateTime _nextFrameTimeUTC;

        public DateTime NextFrameTimeUTC
        {
            get
            {
                return _nextFrameTimeUTC;
            }

            set
            {
                _nextFrameTimeUTC = value;

                // Duration changes only when the next frame is not earlier than the picture time,
                // so PicTimeUTC must be set first: a picture at 10:00:00.000 and a next frame at
                // 10:00:00.040 give 40.
                if (_nextFrameTimeUTC >= PicTimeUTC)
                {
                    Duration = (uint)(_nextFrameTimeUTC - PicTimeUTC).TotalMilliseconds;
                }
            }
        }

        public uint Duration { get; set; }

        public bool IsSyncFrame { get; set; }

        public GBDHeader GBDHeader { get; private set; }

        private void AssignFrame(byte[] frame)
        {
            // Null input or input shorter than 32 bytes leaves Content, the times and GBDHeader at
            // their defaults, with nothing logged.
            if (frame == null || frame.Length < GbdHeaderLength)
            {
                return;
            }

            try
            {
                // For example, a 100-byte frame gives 68 content bytes copied from offset 32.
                var dataLen = frame.Length - GbdHeaderLength;
                Content = new byte[dataLen];
                Buffer.BlockCopy(frame, GbdHeaderLength, Content, 0, dataLen);

                var hBytes = new byte[GbdHeaderLength];
                Buffer.BlockCopy(frame, 0, hBytes, 0, GbdHeaderLength);

                var gbdHeader = BinaryFrameHeaderHelper.Instance.ReadStruct<GBDHeader>(hBytes);

                // Only these four fields are swapped, so DataType, TotalLength, SequenceNumber and
                // Reserved keep their wire byte order.
                if (BitConverter.IsLittleEndian)
                {
                    gbdHeader.CodecType = Utilities.EndiansInvertor.Invert(gbdHeader.CodecType);
                    gbdHeader.Flags = Utilities.EndiansInvertor.Invert(gbdHeader.Flags);
                    gbdHeader.TimestampSync = Utilities.EndiansInvertor.Invert(gbdHeader.TimestampSync);
                    gbdHeader.TimestampPic = Utilities.EndiansInvertor.Invert(gbdHeader.TimestampPic);
                }

                // Bit 0 of Flags marks a sync frame.
                IsSyncFrame = ((gbdHeader.Flags & (ushort)1) == 1);
                SyncTimeUTC = Utilities.TimeConverter.FromLong((long)gbdHeader.TimestampSync);
                PicTimeUTC = Utilities.TimeConverter.FromLong((long)gbdHeader.TimestampPic);

                GBDHeader = gbdHeader;
            }
            catch (Exception ex)
            {
                // GBDHeader stays unset on failure, since it is assigned last.
                Content = null;
                Logger.Instance.Log(LogContent.Error, "GBDVideoData.AssignFrame", ex.Message);
            }
        }

        public GBDVideoData(byte[] gbdFrame)
        {
            AssignFrame(gbdFrame);
        }

        public static GBDVideoData FromVideoData(VideoData vd)
        {
            // PicTimeUTC is assigned before NextFrameTimeUTC, so that setter computes Duration
            // from the begin to the end time, and both override the times parsed from the header.
            return new GBDVideoData(vd.Content)
            {
                BeginTimeUtc = vd.BeginTimeUtc,
                EndTimeUtc = vd.EndTimeUtc,
                PicTimeUTC = vd.BeginTimeUtc,
                NextFrameTimeUTC = vd.EndTimeUtc,
                StreamType = VideoParamsHelper.StreamType.Native,
                RawVideo = new RawVideoData
                {
                    PrivacyMask = vd.RawVideo != null ? vd.RawVideo.PrivacyMask : ""
                },
                Disposer = vd.Disposer
            };
        }
    }

    /// <summary>
    /// Explicit offsets pack the 32-byte header with no padding, which leaves TotalLength at the
    /// unaligned offset 2.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct GBDHeader
    {
        [FieldOffset(0)]
        public ushort DataType;
        [FieldOffset(2)]
        public uint TotalLength;
        [FieldOffset(6)]
        public ushort CodecType;
        [FieldOffset(8)]
        public ushort SequenceNumber;
        [FieldOffset(10)]
        public ushort Flags;
        [FieldOffset(12)]
        public ulong TimestampSync;
        [FieldOffset(20)]
        public ulong TimestampPic;
        [FieldOffset(28)]
        public uint Reserved;
    };
}
