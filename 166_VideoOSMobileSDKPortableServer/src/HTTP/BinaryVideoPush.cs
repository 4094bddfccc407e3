/*
 * Writes one binary packet per Send call to an output stream: a header, an optional location-info
 * extension for video frames, then the raw frame bytes. One instance reuses its header structures
 * and a running frame counter for a single video ID. Each Send fills the per-frame fields into
 * those shared objects. The caller learns the packet length through a callback before any byte is
 * written. The WriteStruct helpers write an extension block only when one was generated.
 */
using System;
using System.IO;
using System.Linq;
using VideoOS.Mobile.SDK.Portable.Server.Base;
using VideoOS.Mobile.SDK.Portable.Server.Base.Video;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Binary;

namespace VideoOS.Mobile.SDK.Portable.Server.HTTP
{
    internal class BinaryVideoPush<TData> where TData : PushStreamData, new()
    {
        public delegate void OnCalculatedLength(long totalLength);

        private MainHeader _binaryHeader;
        private MainHeaderExt _binaryHeaderExt;
        private HeaderExtensionLocationInfo _binaryHeaderLocationInfo;
        /// <summary>
        /// Numbers frames from 0; Send stamps the current value into the header and then increments
        /// it.
        /// </summary>
        private uint _framesCount;

        public BinaryVideoPush(Guid videoId)
        {
            _binaryHeader = new MainHeader { VideoID = videoId };

            _binaryHeaderExt = new MainHeaderExt
            {
                HeaderVersion = 0,
                VideoID = videoId
            };

            _binaryHeaderLocationInfo = new HeaderExtensionLocationInfo();

            _framesCount = 0;
        }

        public void Send(TData frame, Stream stream, OnCalculatedLength onCalculatedLength)
        {
            // A check just to be sure
            if (frame.FrameData == null)
                frame.FrameData = new byte[0];

            _binaryHeaderExt.TimeStampUtcMs = (ulong)TimeConverter.ToLong(DateTime.UtcNow);
            _binaryHeaderExt.FrameCount = _framesCount++;

            _binaryHeaderExt.FrameSizeBytes = (uint)frame.FrameData.Count();

            // Every Send restarts from the standard header size with no extension flags, so the
            // previous frame's sizes and flags don't carry over; the location-info step below may
            // then extend them.
            _binaryHeaderExt.HeaderSizeBytes = MainHeader.StandardHeaderSize;

            _binaryHeaderExt.HeaderExtensionFlags = 0;

            // Video
            var addLocationInfo = false;
            var pushVideoFrame = frame as PushVideoFrame;
            if (pushVideoFrame != null)
            {
                addLocationInfo = BinaryFrameGenerator.GenerateFromLocationInfo(ref _binaryHeaderLocationInfo, pushVideoFrame.LocationInfo);
                BinaryFrameGenerator.AddExtension(ref _binaryHeaderExt, addLocationInfo, MainHeaderExt.ExtensionFlagLocationInfo, HeaderExtensionLocationInfo.LocationInfoSize);
            }

            // Inform caller about packet size
            long totalPacketLength = (long)_binaryHeaderExt.FrameSizeBytes + _binaryHeaderExt.HeaderSizeBytes;
            // The length is taken after the extension step, so it covers header plus payload; a
            // 1000-byte frame without location info gives 1000 + MainHeader.StandardHeaderSize.
            if (onCalculatedLength != null)
                onCalculatedLength(totalPacketLength);

            // Now write the frame to the output stream
            byte[] writeOut = null;

            // The short header is written while the header size fits in a ushort (up to 65535);
            // otherwise the full extended header is written.
            if (_binaryHeaderExt.HeaderSizeBytes <= ushort.MaxValue)
            {
                _binaryHeader.InitFromExtended(_binaryHeaderExt);
                writeOut = BinaryFrameHeaderHelper.Instance.WriteStruct(_binaryHeader, MainHeader.StandardHeaderSize, BinaryFrameInvertor.Invert, false);
            }
            else
            {
                writeOut = BinaryFrameHeaderHelper.Instance.WriteStruct(_binaryHeaderExt, MainHeaderExt.ExtendedHeaderSize, BinaryFrameInvertor.Invert, false);
            }

            stream.Write(writeOut, 0, writeOut.Count());

            // Only video frames can carry the extension, and it goes between the header and the
            // payload only when GenerateFromLocationInfo reported it.
            if (pushVideoFrame != null)
                WriteStruct(addLocationInfo, stream, _binaryHeaderLocationInfo, BinaryFrameInvertor.Invert, false, HeaderExtensionLocationInfo.LocationInfoSize);

            stream.Write(frame.FrameData, 0, frame.FrameData.Count());
        }

        static void WriteStruct<T>(bool condition, Stream stream, T structure, BinaryFrameHeaderHelper.Inverter<T> inverter, bool invert, int objectSize)
        {
            WriteStruct(condition, stream, structure, BinaryFrameHeaderHelper.Instance.WriteStruct, inverter, invert, objectSize);
        }
        static void WriteStruct<T>(bool condition, Stream stream, T structure, BinaryFrameHeaderHelper.Writer<T> writer, BinaryFrameHeaderHelper.Inverter<T> inverter, bool invert, int objectSize)
        {
            if (condition)
            {
                var writeOut = writer(structure, objectSize, inverter, invert);
                stream.Write(writeOut, 0, writeOut.Count());
            }
        }
    }
}
