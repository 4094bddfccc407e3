using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using VideoOS.Common.Integration.Media;
using VideoOS.Common.Media;
using VideoOS.Platform.MediaProcessing;
using VideoOS.Platform.Primitives;
using Xunit;
using Codec = VideoOS.Common.Integration.Media.Codec;

namespace VideoOS.Tests.CommonMedia
{
    public class MediaProcessingTests
    {
        private const ushort JpegCodec = 1;
        private const ushort H264Codec = 10;
        private static readonly DateTime FrameTime = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc);

        [Fact]
        public void LiveTranscoderFromTheFactoryHandsOnAStoredJpegKeyFrameWithItsTime()
        {
            byte[] jpeg = MakeJpeg(64, 48);
            using (var gop = new GenericGop(new[] { Frame(JpegCodec, jpeg) }))
            {
                ILiveTranscoder transcoder = MediaProcessingFactory.Instance.CreateLiveTranscoder(false);

                JpegWithTime result = transcoder.ConvertToJpeg(gop, 0, 100, 1.0, null, new VideoFrameJpegInfo(Codec.Jpeg, false), false);

                Assert.Equal(jpeg, Bytes(result.JpegData));
                Assert.Equal(FrameTime, result.Timestamp);
            }
        }

        [Fact]
        public void VideoAnalysisReadsTheSizeOfAJpegKeyFrame()
        {
            using (var gop = new GenericGop(new[] { Frame(JpegCodec, MakeJpeg(64, 48)) }))
            {
                VideoSize size = MediaProcessingFactory.Instance.CreateSimpleVideoAnalysis().FindVideoSize(gop.GetFrame(0));

                Assert.Equal(64, size.Width);
                Assert.Equal(48, size.Height);
            }
        }

        // A stored JPEG asked for at another quality is not handed on as it is stored: it goes
        // to the decoder, which here decodes nothing, so no JPEG comes out.
        [Fact]
        public void LiveTranscoderGivesNoJpegWhereTheFrameMustBeDecoded()
        {
            using (var gop = new GenericGop(new[] { Frame(JpegCodec, MakeJpeg(16, 16)) }))
            {
                ILiveTranscoder transcoder = MediaProcessingFactory.Instance.CreateLiveTranscoder(true);

                Assert.Null(transcoder.ConvertToJpeg(gop, 0, 75, 1.0, null, new VideoFrameJpegInfo(Codec.Jpeg, false), true));
            }
        }

        // Converting a frame makes its GOP the browse transcoder's current GOP; the decoder's
        // request for a key frame at or before a later time then finds the GOP's first frame.
        [Fact]
        public void BrowseTranscoderFindsTheKeyFrameAtOrBeforeALaterTime()
        {
            using (var gop = new GenericGop(new[] { Frame(H264Codec, new byte[] { 0 }) }))
            {
                IBrowseTranscoder transcoder = MediaProcessingFactory.Instance.CreateBrowseTranscoder(false);
                transcoder.ConvertToJpeg(gop, 0, 16, 16, true, false, null);

                Assert.True(((IVideoDataAccess)transcoder).HasVideoData(FrameTime.AddMilliseconds(40), IVideoDataAccess.matchCriterion.beforeOrEqual, true));
            }
        }

        // The size is read from the JPEG's start of frame only: another codec, or a JPEG without
        // that marker, has no size.
        [Theory]
        [InlineData(H264Codec, false)]
        [InlineData(JpegCodec, true)]
        public void VideoAnalysisFindsNoSizeWithoutAJpegStartOfFrame(ushort codec, bool cutAfterStartOfImage)
        {
            byte[] body = cutAfterStartOfImage ? new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 } : MakeJpeg(16, 16);
            using (var gop = new GenericGop(new[] { Frame(codec, body) }))
            {
                VideoSize size = MediaProcessingFactory.Instance.CreateSimpleVideoAnalysis().FindVideoSize(gop.GetFrame(0));

                Assert.False(size.HasValue);
            }
        }

        private static byte[] MakeJpeg(int width, int height)
        {
            using (var bitmap = new Bitmap(width, height))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Jpeg);
                return stream.ToArray();
            }
        }

        // A generic byte data video packet: the 32-byte big-endian header (data type 0x10, total
        // length, codec, sequence number, sync flag, sync and picture times in ms since 1970),
        // then the body.
        private static GenericFrame Frame(ushort codec, byte[] body)
        {
            byte[] packet = new byte[32 + body.Length];
            ulong ms = (ulong)(FrameTime - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
            Write(packet, 0, 0x10, 2);
            Write(packet, 2, (ulong)packet.Length, 4);
            Write(packet, 6, codec, 2);
            Write(packet, 10, 1, 2);
            Write(packet, 12, ms, 8);
            Write(packet, 20, ms, 8);
            Buffer.BlockCopy(body, 0, packet, 32, body.Length);
            return new GenericFrame(new ReadOnlySharedBuffer(packet), FrameTime);
        }

        private static void Write(byte[] target, int offset, ulong value, int count)
        {
            for (int i = count - 1; i >= 0; i--, value >>= 8)
            {
                target[offset + i] = (byte)value;
            }
        }

        private static byte[] Bytes(IReadOnlyBuffer buffer)
        {
            byte[] bytes = new byte[buffer.Length];
            buffer.CopyTo(0, bytes, 0, buffer.Length);
            return bytes;
        }
    }
}
