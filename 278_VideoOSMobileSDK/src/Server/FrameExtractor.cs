/*
 * Parses one binary video frame out of a ByteBuffer and passes it to a callback as a VideoFrame.
 * The fixed header is read at buffer.begin and, for network byte order, inverted before any of its
 * fields are used. HeadersExtractor then walks the optional extension blocks in one fixed
 * sequence, moving a shared offset past each block whose flag bit is set. The payload is then
 * copied from begin + HeaderSizeBytes. Any exception is logged and reported as false rather than
 * thrown.
 */
using BinaryFrameHeader = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameHeader;
using BinaryFrameHeaderExtLiveEvents = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameHeaderExtLiveEvents;
using BinaryFrameHeaderExtNative = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameHeaderExtNative;
using BinaryFrameHeaderExtPlaybackEvents = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameHeaderExtPlaybackEvents;
using BinaryFrameHeaderExtSizes = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameHeaderExtSizes;
using NativeHeaderExtPlaybackSeq = VideoOS.Mobile.Portable.VideoChannel.Binary.NativeHeaderExtPlaybackSeq;
using NativeHeaderExtPlaybackSync = VideoOS.Mobile.Portable.VideoChannel.Binary.NativeHeaderExtPlaybackSync;
using NativeHeaderExtString = VideoOS.Mobile.Portable.VideoChannel.Binary.NativeHeaderExtString;
using System;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.VideoChannel;

namespace VideoOS.Mobile.SDK.Server
{
    /// <summary>
    /// Extract frame from a data buffer to a VideoFrame.
    /// </summary>
    public class FrameExtractor
    {
        /// <summary>
        /// Extract a frame from a buffer.
        /// </summary>
        /// <param name="buffer">Buffer to extract data from.</param>
        /// <param name="newFrame">Callback on extracted frame.</param>
        /// <param name="networkByteOrder">Convert network/normal byte order if true generating a normal VideoFrame.</param>
        /// <returns>Successful, true or false.</returns>
        public static bool ExtractFrame(ByteBuffer buffer, OnVideoFrame newFrame, bool networkByteOrder = false)
        {
            // Parsed here so the overload below can also be called by FrameSeparator, which has
            // already read the header to find the frame boundary.
            BinaryFrameHeader tHeader = new BinaryFrameHeader();

            BinaryFrameHeaderHelper.ByteArrToStructure(buffer.data, buffer.begin, ref tHeader);
            // Inversion must happen before the header is handed on, because the flags and sizes
            // below are read as host-order values.
            if (networkByteOrder)
                BinaryFrameInvertor.Invert(ref tHeader);

            // Whatever the overload returns is returned unchanged; the header is not re-read
            // there.
            return ExtractFrame(buffer, newFrame, tHeader, networkByteOrder);
        }

        /// <summary>
        /// Extract a frame from a buffer.
        /// </summary>
        /// <param name="buffer">Buffer to extract data from.</param>
        /// <param name="newFrame">Callback on extracted frame.</param>
        /// <param name="tHeader">Frame header extracted.</param>
        /// <param name="networkByteOrder">Convert network/normal byte order if true generating a normal VideoFrame.</param>
        /// <returns>Successful, true or false.</returns>
        public static bool ExtractFrame(ByteBuffer buffer, OnVideoFrame newFrame, BinaryFrameHeader tHeader, bool networkByteOrder = false)
        {
            // Starts true and is overwritten by CheckSizes, so a header length mismatch is
            // reported as false even though the frame is still delivered.
            bool bStatus = true;

            //The following code handles all of the frame header extensions. If a new type is
            //introduced and it requires the creation of an instance of a structure that instance
            //will need to be "presented" for machine level conversion to this process 
            //described here along with a call to ByteArrToStructure. This will require a 
            //modification of this code.
            try
            {
                // The calls below must keep this order: blocks sit back to back in the buffer, and
                // the native reads depend on HeaderExtNative's flags, which are filled by the
                // NativeData call before them.
                HeadersExtractor HE = new HeadersExtractor(tHeader, buffer, networkByteOrder);


                //Extract BinaryFrameHeaderExtSizes.
                HE.ExtractHeader(BinaryFrameHeaderHelper.HeaderExtensionFlags.Sizes, ref HE.HeaderExtSizes, BinaryFrameInvertor.Invert);


                //Extract BinaryFrameHeaderExtLiveEvents.
                HE.ExtractHeader(BinaryFrameHeaderHelper.HeaderExtensionFlags.LiveEvents, ref HE.HeaderExtLives, BinaryFrameInvertor.Invert);


                //Extract BinaryFrameHeaderExtPlaybackEvents.
                HE.ExtractHeader(BinaryFrameHeaderHelper.HeaderExtensionFlags.PlaybackEvents, ref HE.HeaderExtPlaybacks, BinaryFrameInvertor.Invert);


                //Extract BinaryFrameHeaderExtNative.
                HE.ExtractHeader(BinaryFrameHeaderHelper.HeaderExtensionFlags.NativeData, ref HE.HeaderExtNative, BinaryFrameInvertor.Invert);


                //Extract NativeHeaderExtPlaybackSeq.
                HE.ExtractNative(BinaryFrameHeaderHelper.NativeHeaderExtensionFlags.NativePlaybackSeq, ref HE.NativePlaybackSeq, BinaryFrameInvertor.Invert);


                //Extract NativeHeaderExtPlaybackSync.
                HE.ExtractNative(BinaryFrameHeaderHelper.NativeHeaderExtensionFlags.NativePlaybackSync, ref HE.NativePlaybackSync, BinaryFrameInvertor.Invert);


                //Extract NativeHeaderExtString - Privacy mask.
                HE.ExtractNativeVariable(BinaryFrameGenerator.ExtractFromByteArrCount, BinaryFrameHeaderHelper.NativeHeaderExtensionFlags.PrivacyMask, ref HE.NativePrivacyMask);


                //Extract NativeHeaderExtString - Signature.
                HE.ExtractNativeVariable(BinaryFrameGenerator.ExtractFromByteArrCount, BinaryFrameHeaderHelper.NativeHeaderExtensionFlags.Signature, ref HE.NativeSignature);

                //Check sizes.
                bStatus = HE.CheckSizes();
                // A frame running past the bytes written is not copied or delivered.
                if (tHeader.FrameSizeBytes > buffer.lenWritten - tHeader.HeaderSizeBytes)
                    return false;

                // Only the header and the four top-level extensions go into the frame; the native
                // sub-extensions read above only advance the offset checked by CheckSizes.
                VideoFrame tVideoFrame = new VideoFrame()
                {
                    FrameHeader = tHeader,
                    FrameExtSizes = HE.HeaderExtSizes,
                    FrameExtLiveEvents = HE.HeaderExtLives,
                    FrameExtPlaybackEvents = HE.HeaderExtPlaybacks,
                    NativeHeader = HE.HeaderExtNative,
                    FrameData = new byte[tHeader.FrameSizeBytes],
                };

                // The payload starts at HeaderSizeBytes, not at the offset the extractor reached.
                // An out-of-range copy throws and ends in the catch below.
                Array.Copy(buffer.data, buffer.begin + tHeader.HeaderSizeBytes, tVideoFrame.FrameData, 0, tHeader.FrameSizeBytes);
                // With no callback the frame is built and dropped, and the status is still
                // returned.
                if(newFrame != null)
                    newFrame(tVideoFrame);
            }
            catch (Exception ex)
            {
                // Only the message is logged; the caller sees false and the frame is lost.
                Log.Log.Error("FrameExtractor.ExtractFrame", ex.Message);
                bStatus = false;
            }
            return bStatus;
        }

        /// <summary>
        /// True only when every bit of checkFlag is set; e.g. flags 0b0101 checked against 0b0100
        /// gives 0b0100, which equals the flag, so true.
        /// </summary>
        public static bool CheckExtensionPresence(ushort extensionFlags, BinaryFrameHeaderHelper.HeaderExtensionFlags checkFlag)
        {
            return (extensionFlags & (ushort)checkFlag) == (ushort)checkFlag;
        }

        /// <summary>
        /// Same all-bits test as CheckExtensionPresence, on the 32-bit native flag field.
        /// </summary>
        public static bool CheckNativePresence(uint nativeFlags, BinaryFrameHeaderHelper.NativeHeaderExtensionFlags checkFlag)
        {
            return (nativeFlags & (uint)checkFlag) == (uint)checkFlag;
        }
    }

    /// <summary>
    /// Holds a read cursor and the parsed extension blocks for one frame; each Extract call either
    /// consumes a block at the cursor or leaves both the cursor and the default value untouched.
    /// </summary>
    internal class HeadersExtractor
    {
        /// <summary>
        /// Returns the number of bytes consumed, which is added to the cursor.
        /// </summary>
        public delegate int Extractor<T>(byte[] buffer, int startIndex, ref T obj);
        /// <summary>
        /// Variable-length readers take the byte-order flag themselves, since no separate invert
        /// step follows them.
        /// </summary>
        public delegate int ExtractorVariable<T>(byte[] buffer, int startIndex, ref T obj,bool networkByteOrder);
        public delegate void Invert<T>(ref T header) where T : struct;
        private BinaryFrameHeader _header;

        /// <summary>
        /// Absolute index into Buffer.data, not relative to begin.
        /// </summary>
        private int _extensionOffset;
        public bool NetworkByteOrder { get; private set; }
        public ByteBuffer Buffer { get; private set; }
        /// <summary>
        /// Public fields so they can be passed by ref; a block whose flag is absent stays as this
        /// default instance.
        /// </summary>
        public BinaryFrameHeaderExtSizes HeaderExtSizes = new BinaryFrameHeaderExtSizes();
        public BinaryFrameHeaderExtLiveEvents HeaderExtLives = new BinaryFrameHeaderExtLiveEvents();
        public BinaryFrameHeaderExtPlaybackEvents HeaderExtPlaybacks = new BinaryFrameHeaderExtPlaybackEvents();
        public BinaryFrameHeaderExtNative HeaderExtNative = new BinaryFrameHeaderExtNative();
        public NativeHeaderExtPlaybackSeq NativePlaybackSeq = new NativeHeaderExtPlaybackSeq();
        public NativeHeaderExtPlaybackSync NativePlaybackSync = new NativeHeaderExtPlaybackSync();
        public NativeHeaderExtString NativeSignature = new NativeHeaderExtString();
        public NativeHeaderExtString NativePrivacyMask = new NativeHeaderExtString();

        public HeadersExtractor(BinaryFrameHeader header, ByteBuffer buffer, bool networkByteOrder)
        {
            _header = header;
            Buffer = buffer;
            NetworkByteOrder = networkByteOrder;
            // Extension blocks are read from 36 bytes past begin; CheckSizes subtracts begin again
            // to compare with HeaderSizeBytes.
            _extensionOffset = 36 + Buffer.begin;
        }

        public void ExtractHeader<T>(BinaryFrameHeaderHelper.HeaderExtensionFlags checkFlag, ref T header, Invert<T> invertor) where T:struct
        {
            if (FrameExtractor.CheckExtensionPresence(_header.HeaderExtensionFlags, checkFlag))
            {
                // The struct reader returns its byte count, so the cursor always lands just after
                // the block read.
                _extensionOffset += BinaryFrameHeaderHelper.ByteArrToStructure(Buffer.data, _extensionOffset, ref header);
                if (NetworkByteOrder)
                    invertor(ref header);
            }
        }

        /// <summary>
        /// Needs both the NativeData extension flag and the matching bit in HeaderExtNative's
        /// native flags, so HeaderExtNative must already be read.
        /// </summary>
        public void ExtractNative<T>(Extractor<T> extractor, BinaryFrameHeaderHelper.NativeHeaderExtensionFlags checkFlag, ref T header, Invert<T> invertor) where T : struct
        {
            if (FrameExtractor.CheckExtensionPresence(_header.HeaderExtensionFlags, BinaryFrameHeaderHelper.HeaderExtensionFlags.NativeData) &&
                FrameExtractor.CheckNativePresence(HeaderExtNative.NativeDataExtensionFlags, checkFlag))
            {
                _extensionOffset += extractor(Buffer.data, _extensionOffset, ref header);
                if (NetworkByteOrder)
                    invertor(ref header);
            }
        }

        /// <summary>
        /// Fixed-size native blocks use the same struct reader as the top-level extensions.
        /// </summary>
        public void ExtractNative<T>(BinaryFrameHeaderHelper.NativeHeaderExtensionFlags checkFlag, ref T header, Invert<T> invertor) where T : struct
        {
            ExtractNative(BinaryFrameHeaderHelper.ByteArrToStructure, checkFlag, ref header, invertor);
        }

        public void ExtractNativeVariable<T>(ExtractorVariable<T> extractor, BinaryFrameHeaderHelper.NativeHeaderExtensionFlags checkFlag, ref T header) where T : struct
        {
            if (FrameExtractor.CheckExtensionPresence(_header.HeaderExtensionFlags, BinaryFrameHeaderHelper.HeaderExtensionFlags.NativeData) &&
                FrameExtractor.CheckNativePresence(HeaderExtNative.NativeDataExtensionFlags, checkFlag))
            {
                // The extractor decides the length from the data itself, so the cursor moves by
                // whatever it reports.
                _extensionOffset += extractor(Buffer.data, _extensionOffset, ref header, NetworkByteOrder);
            }
        }

        /// <summary>
        /// True when the extensions end exactly at HeaderSizeBytes. E.g. begin 100, cursor 160
        /// gives 60; HeaderSizeBytes 60 is a match. With lenWritten 1000 and FrameSizeBytes 950,
        /// 950 &gt; 940, so the stored size is clamped to 940 and false is returned.
        /// </summary>
        public bool CheckSizes()
        {
            int relativeOffset = _extensionOffset - Buffer.begin;
            bool found = relativeOffset == _header.HeaderSizeBytes;
            if (_header.FrameSizeBytes > Buffer.lenWritten - relativeOffset)
            {
                _header.FrameSizeBytes = (uint)(Buffer.lenWritten - relativeOffset);
                found = false;
            }
            return found;
        }
    }
}
