using System;
using System.Linq;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.SDK.Server;
using VideoOS.Mobile.VideoChannel;
using BinaryFrameHeader = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameHeader;
using BinaryFrameHeaderExtSizes = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameHeaderExtSizes;
using Wire = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameHeaderHelper;
using Xunit;

namespace VideoOS.Tests.Mobile
{
    /// <summary>
    /// A frame a phone pushes to the mobile server's video channel in, the 36-byte binary frame header, its size
    /// extension and the JPEG, read back by the frame extractor that the
    /// channel runs on each request.
    /// </summary>
    public class PushedFrameTests
    {
        private static readonly byte[] Jpeg = { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3, 4, 0xFF, 0xD9 };

        private static ByteBuffer Request(Guid videoId, uint claimedFrameSize)
        {
            var sizes = new BinaryFrameHeaderExtSizes { SrcRight = 640, SrcBottom = 480 };
            var sizesBytes = Wire.Instance.WriteStruct(sizes, 48, null);
            var header = new BinaryFrameHeader
            {
                VideoID = videoId,
                TimeStampUtcMs = 1600000000123,
                FrameCount = 1,
                FrameSizeBytes = claimedFrameSize,
                HeaderSizeBytes = (ushort)(36 + sizesBytes.Length),
                HeaderExtensionFlags = (ushort)BinaryFrameHeaderHelper.HeaderExtensionFlags.Sizes
            };
            // The wire header is the struct's first 36 bytes (its marshalled form is padded to 40).
            var body = Wire.Instance.WriteStruct(header, 36, null).Take(36).Concat(sizesBytes).Concat(Jpeg).ToArray();
            var buffer = new ByteBuffer(0x10000);
            Array.Copy(body, buffer.data, body.Length);
            buffer.lenWritten = body.Length;
            return buffer;
        }

        [Fact]
        public void PushedJpegFrame_IsExtractedWithItsHeaderAndSizes()
        {
            var videoId = Guid.NewGuid();
            VideoFrame frame = null;

            Assert.True(FrameExtractor.ExtractFrame(Request(videoId, (uint)Jpeg.Length), f => frame = f, false));

            Assert.Equal(videoId, frame.FrameHeader.VideoID);
            Assert.Equal(640, frame.FrameExtSizes.SrcRight);
            Assert.Equal(480, frame.FrameExtSizes.SrcBottom);
            Assert.Equal(Jpeg, frame.FrameData);
        }

        [Fact]
        public void FrameLongerThanTheRequest_IsNotFound()
        {
            // The channel answers 400 Bad Request when the extractor does not find the whole frame.
            bool delivered = false;
            Assert.False(FrameExtractor.ExtractFrame(Request(Guid.NewGuid(), (uint)Jpeg.Length + 100), f => delivered = true, false));
            Assert.False(delivered);
        }
    }
}
