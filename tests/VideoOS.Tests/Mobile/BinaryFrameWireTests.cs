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
        [Fact]
        public void FrameWithStandardHeader_IsExtractedAtItsHeaderSize()
        {
            var payload = new byte[] { 0xFF, 0xD8, 1, 2, 3, 0xFF, 0xD9 };
            var header = new MainHeader { VideoID = Guid.NewGuid(), FrameSizeBytes = (uint)payload.Length, HeaderSizeBytes = MainHeader.StandardHeaderSize };
            var bytes = BinaryFrameHeaderHelper.Instance.WriteStruct(header, MainHeader.StandardHeaderSize, BinaryFrameInvertor.Invert).Concat(payload).ToArray();
            byte[] data = null;

            Assert.True(FrameExtractor.ExtractFrame(new ByteBuffer(bytes, 0, bytes.Length), f => data = f.Data));

            Assert.Equal(payload, data);
        }
    }
}
