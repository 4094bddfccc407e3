/*
 * Serializes pushed video frames into a binary format and writes them straight to a stream: a
 * header, an optional 48-byte location block, then the raw frame bytes. One instance keeps its
 * header structs and a running frame counter across calls, so every Send on it continues the same
 * numbering for its video id. Send works out the total length and reports it before any byte is
 * written.
 */
#region using statements

using System;
using System.IO;
using System.Linq;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.VideoChannel.Binary;
using VideoOS.Mobile.SDK.Portable.Server.Base.Video;
using VideoOS.Mobile.Portable.Utilities;

#endregion

namespace VideoOS.Mobile.SDK.Portable.Server.HTTP
{
    internal class BinaryVideoPush
    {
        private BinaryFrameHeader _binaryHeader;
        private BinaryFrameHeaderExt _binaryHeaderExt;
        private BinaryFrameHeaderExtLocation _binaryHeaderLocation;
        /// <summary>
        /// Post-incremented on each Send, so the first frame carries count 0; in the default
        /// unchecked context it wraps to 0 after UInt32.MaxValue.
        /// </summary>
        private UInt32 _framesCount;

        /// <summary>
        /// Stamps the video id into both header forms once; the location struct is refilled on
        /// every Send.
        /// </summary>
        public BinaryVideoPush(Guid videoId)
        {
            _binaryHeader = new BinaryFrameHeader();
            _binaryHeader.VideoID = videoId;

            _binaryHeaderExt = new BinaryFrameHeaderExt();
            _binaryHeaderExt.HeaderVersion = 0;
            _binaryHeaderExt.VideoID = videoId;

            _binaryHeaderLocation = new BinaryFrameHeaderExtLocation();

            _framesCount = 0;
        }

        /// <summary>
        /// Receives header size plus frame size; HttpVideoPushBase passes null, and the ?. call
        /// then skips it.
        /// </summary>
        public delegate void OnCalculatedLength(long totalLength);

        public void Send(PushVideoFrame frame, Stream stream, OnCalculatedLength onCalculatedLength)
        {
            // A null payload becomes an empty array, so the size fields and the final Write see
            // zero bytes instead of failing on null.
            if (frame.FrameData == null)
            {
                frame.FrameData = new Byte[0];
            }

            _binaryHeaderExt.TimeStampUtcMs = (ulong)TimeConverter.ToLong(DateTime.UtcNow);
            _binaryHeaderExt.FrameCount = (_framesCount++);
            _binaryHeaderExt.FrameSizeBytes = (UInt32)frame.FrameData.Count();
            // Size and flags are set again for every frame because the same struct is reused
            // across Send calls.
            _binaryHeaderExt.HeaderSizeBytes = 36;
            _binaryHeaderExt.HeaderExtensionFlags = 0;
            // Fills the reused location struct and reports whether the frame has location data;
            // that flag drives both AddExtension and the later location write.
            bool hasLocationInfo = BinaryFrameGenerator.GenerateFromLocationInfo(ref _binaryHeaderLocation, frame.LocationInfo);

            BinaryFrameGenerator.AddExtension(ref _binaryHeaderExt
                , hasLocationInfo, 32, 48);

            // This sum reads the extended header, which already holds this frame's sizes; the
            // basic header is only refreshed from it inside the branch below.
            long totalLength = (long)_binaryHeaderExt.FrameSizeBytes + _binaryHeaderExt.HeaderSizeBytes;
            onCalculatedLength?.Invoke(totalLength);

            byte[] headerData = null;

            // Header sizes up to 65535 are written as the 36-byte basic header, refreshed from the
            // extended one; larger sizes are written as the 40-byte extended header.
            if (_binaryHeaderExt.HeaderSizeBytes <= UInt16.MaxValue) 
            {
                _binaryHeader.InitFromExtended(_binaryHeaderExt);
                headerData = BinaryFrameHeaderHelper.Instance.WriteStruct<BinaryFrameHeader>(_binaryHeader, 
                    36, BinaryFrameInvertor.Invert, false);
            }
            else
            {
                headerData = BinaryFrameHeaderHelper.Instance.WriteStruct<BinaryFrameHeaderExt>(_binaryHeaderExt,
                    40, BinaryFrameInvertor.Invert, false);
            }

            // Write order is header, then the location block only when hasLocationInfo is true,
            // then the payload; a reader must expect this same order.
            stream.Write(headerData, 0, headerData.Count());
            WriteStruct<BinaryFrameHeaderExtLocation>(hasLocationInfo, stream, _binaryHeaderLocation,
                 BinaryFrameInvertor.Invert, 
                 false,
                 48);

            stream.Write(frame.FrameData, 0, frame.FrameData.Count());
        }

        /// <summary>
        /// Binds the shared helper's WriteStruct as the writer and forwards to the overload below.
        /// </summary>
        private static void WriteStruct<T>(bool condition, Stream stream, T tObject,
            BinaryFrameHeaderHelper.Inverter<T> inverter,
            bool invert,
            int sizeOfT)
        {
            WriteStruct<T>(condition, stream, tObject, 
                BinaryFrameHeaderHelper.Instance.WriteStruct<T>, inverter, invert, sizeOfT);
        }

        /// <summary>
        /// Writes nothing when condition is false; otherwise it serializes tObject into sizeOfT
        /// bytes and writes the whole array.
        /// </summary>
        private static void WriteStruct<T>(bool condition, Stream stream, T tObject,
            BinaryFrameHeaderHelper.Writer<T> writer,
            BinaryFrameHeaderHelper.Inverter<T> inverter,
            bool invert,
            int sizeOfT)
        {
            if (condition)
            {
                var data = writer(tObject, sizeOfT, inverter, invert);
                stream.Write(data, 0, data.Count());
            }
        }
    }
}
