using System;
using System.Linq;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Binary;
using VideoOS.Mobile.SDK.Portable.Server.Base;
using Xunit;

namespace VideoOS.Tests.Mobile
{
    /// <summary>
    /// A binary frame written as the SDK's push and the server's channels write it (the main header at
    /// its 36-byte wire size, then the payload) is read back by the SDK's frame extractor.
    /// </summary>
    public class BinaryFrameWireTests
    {
        /// <summary>A frame read after another in the same read lies further on in the buffer.</summary>
        [Theory]
        [InlineData(0)]
        [InlineData(50)]
        public void FrameWithStandardHeader_IsExtractedAtItsHeaderSize(int offset)
        {
            var payload = new byte[] { 0xFF, 0xD8, 1, 2, 3, 0xFF, 0xD9 };
            var header = new MainHeader { VideoID = Guid.NewGuid(), FrameSizeBytes = (uint)payload.Length, HeaderSizeBytes = MainHeader.StandardHeaderSize };
            var bytes = new byte[offset].Concat(BinaryFrameHeaderHelper.Instance.WriteStruct(header, MainHeader.StandardHeaderSize, BinaryFrameInvertor.Invert)).Concat(payload).ToArray();
            byte[] data = null;

            Assert.True(FrameExtractor.ExtractFrame(new ByteBuffer(bytes, offset, bytes.Length - offset), f => data = f.Data));

            Assert.Equal(payload, data);
        }
    }
}
