/*
 * Writes one video frame to a stream as a BinaryFrameHeader followed by the raw frame bytes. Each
 * header is stamped with the video id, the send time in UTC and a running frame counter kept per
 * instance.
 */
using BinaryFrameHeader = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameHeader;
using System;
using System.IO;
using VideoOS.Mobile.VideoChannel;
using VideoOS.Mobile.Utilities;
using System.Linq;

namespace VideoOS.Mobile.SDK.Server.HTTP
{
    class BinaryVideoPush
    {

        public delegate void OnCalculatedLength(long totalLength);

        private BinaryFrameHeader _binaryHeader;
        private uint _framesCount;
        public BinaryVideoPush(Guid videoId)
        {
            _binaryHeader = new BinaryFrameHeader();
            _binaryHeader.VideoID = videoId;
            _framesCount = 0;
        }


        public void Send(PushVideoFrame frame, Stream stream, OnCalculatedLength onCalculatedLength)
        {
            _binaryHeader.TimeStampUtcMs = (ulong)TimeConverter.ToLong(DateTime.UtcNow);
            // The post-increment gives the first frame count 0, the next one 1, and so on.
            _binaryHeader.FrameCount = _framesCount++;
            _binaryHeader.FrameSizeBytes = (uint) frame.FrameData.Count();
            _binaryHeader.HeaderSizeBytes = 36;
            _binaryHeader.HeaderExtensionFlags = 0;

            // Example: a 1000-byte frame gives totalLength 1036. The callback receives it before
            // any bytes are written, so a caller can set a length first.
            long totalLength = _binaryHeader.FrameSizeBytes + _binaryHeader.HeaderSizeBytes;
            if (onCalculatedLength != null)
            {
                onCalculatedLength(totalLength);
            }

            byte[] bHeader = _binaryHeader.WriteStruct();
            stream.Write(bHeader, 0, bHeader.Count());

            stream.Write(frame.FrameData, 0, frame.FrameData.Count());
        }
    }
}
