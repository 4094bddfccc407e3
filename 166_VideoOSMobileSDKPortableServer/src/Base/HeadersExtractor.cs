/*
 * Walks the header extensions that follow a frame's main header in a byte buffer, using one
 * running offset that each extraction moves forward by the bytes it consumed. The constructor
 * starts that offset 36 bytes past Buffer.begin, or 40 when HeaderVersion is 0. Each Extract call
 * checks the main header's extension flags, reads a struct at the current offset and byte-swaps it
 * through the supplied invertor when the data is in network order. Native sub-extensions are also
 * gated by bits in HeaderExtensionNative. So callers must extract in the same order the extensions
 * appear in the buffer, and must fill HeaderExtensionNative before any native call. CheckSizes
 * then compares the bytes consumed against the declared header size.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Binary;
using FrameHeaderHelper = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameHeaderHelper;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    public class HeadersExtractor
    {
        /// <summary>
        /// Main header whose flags gate each extraction; CheckSizes may lower its FrameSizeBytes.
        /// </summary>
        private MainHeaderExt _header;
        /// <summary>
        /// Absolute index into Buffer.data of the next unread extension, not relative to
        /// Buffer.begin.
        /// </summary>
        private int _extensionOffset;

        public HeaderExtensionSize HeaderExtensionSize;
        public HeaderExtensionLiveEvents HeaderExtensionLives;
        public HeaderExtensionPlaybackEvents HeaderExtensionPlaybacks;
        public HeaderExtensionPlaybackInfo HeaderExtensionPlaybackInfo;
        public HeaderExtensionNative HeaderExtensionNative;
        public HeaderExtensionNativePlaybackMotionSeq HeaderExtensionNativePlaybackMotionSeq;
		public HeaderExtensionNativePlaybackSync HeaderExtensionNativePlaybackSync;
		public HeaderExtensionNativeString HeaderExtensionNativeSignature;
		public HeaderExtensionNativeString HeaderExtensionNativePrivacyMask;
        public HeaderExtensionStreamInfo StreamInfo;
        public HeaderExtensionCarouselInfo CarouselInfo;
        public HeaderExtensionLocationInfo LocationInfoInfo;
        public HeaderExtensionDynamicInfo DinamicInfo;

        public List<HeaderTypeDeviceStateInfo> DeviceStateInfoList = new List<HeaderTypeDeviceStateInfo>();

        public bool NetworkByteOrder { get; private set; }
        public ByteBuffer Buffer { get; private set; }

        public HeadersExtractor(MainHeaderExt header, ByteBuffer buffer, bool networkByteOrder)
        {
            this._header = header;
            this.Buffer = buffer;
            this.NetworkByteOrder = networkByteOrder;

            // For example, with Buffer.begin at 100 and HeaderVersion 0, extensions start at index
            // 140; with any other version they start at 136.
            int ext = 36;
            if (header.HeaderVersion == 0)
                ext = 40;

            this._extensionOffset = this.Buffer.begin + ext;
        }

        /// <summary>
        /// Both extractor shapes return the number of bytes they consumed, which the caller adds to
        /// the running offset; the variable form is given the byte order so it can swap fields
        /// itself.
        /// </summary>
        public delegate int ExtractorVariable<T>(byte[] buffer, int startIndex, ref T obj, bool networkByteOrder);
        public delegate int Extractor<T>(byte[] buffer, int startIndex, ref T obj, int sizeOfT);

        /// <summary>
        /// Reverses the byte order of the struct's fields in place; called only when
        /// NetworkByteOrder is set.
        /// </summary>
        public delegate void Invert<T>(ref T header) where T : struct;

        /// <summary>
        /// When checkFlag is absent nothing is read and the offset stays put, so header keeps
        /// whatever value the caller passed in.
        /// </summary>
        public void ExtractHeader<T>(FrameHeaderHelper.HeaderExtensionFlags checkFlag, ref T header, int sizeOfT, Invert<T> invertor) where T : struct
        {
            if (FrameExtractor.CheckExtensionPresence(this._header.HeaderExtensionFlags, checkFlag))
            {
                this._extensionOffset += FrameHeaderHelper.Instance.ByteArrToStructure<T>(Buffer.data, _extensionOffset, ref header, sizeOfT);
                if (this.NetworkByteOrder)
                    invertor(ref header);
            }
        }

        /// <summary>
        /// No flag check is made here: a struct is always read and the offset always advances.
        /// Location passes 24 as the size argument and every other type passes 0.
        /// </summary>
        public void ExtractDynamicType<T>(FrameHeaderHelper.DynamicTypes type, ref T header, Invert<T> invertor) where T : struct
        {
            int extra = 0;
            if (type == FrameHeaderHelper.DynamicTypes.Location)
                extra = 24;

            this._extensionOffset += FrameHeaderHelper.Instance.ByteArrToStructure<T>(Buffer.data, _extensionOffset, ref header, extra);
            if (this.NetworkByteOrder)
                invertor(ref header);
        }

        /// <summary>
        /// Native sub-extensions are gated twice: the main NATIVE flag and a bit in
        /// HeaderExtensionNative, which must already have been extracted.
        /// </summary>
        public void ExtractNative<T>(Extractor<T> extractor, FrameHeaderHelper.NativeHeaderExtensionFlags checkFlag, ref T header, int sizeOfT, Invert<T> invertor) where T : struct
        {
            if (FrameExtractor.CheckExtensionPresence(_header.HeaderExtensionFlags, FrameHeaderHelper.HeaderExtensionFlags.NATIVE))
            {
                if (FrameExtractor.CheckNativePresence(HeaderExtensionNative.NativeDataExtensionFlags, checkFlag))
                {
                    this._extensionOffset += extractor(Buffer.data, _extensionOffset, ref header, sizeOfT);

                    if (this.NetworkByteOrder)
                        invertor(ref header);
                }
            }
        }
        
        /// <summary>
        /// Same as the delegate overload, with ByteArrToStructure as the fixed-size extractor.
        /// </summary>
        public void ExtractNative<T>(FrameHeaderHelper.NativeHeaderExtensionFlags checkFlag, ref T header, int sizeOfT, Invert<T> invertor) where T : struct
        {
            ExtractNative(FrameHeaderHelper.Instance.ByteArrToStructure, checkFlag, ref header, sizeOfT, invertor);
        }

        /// <summary>
        /// No invertor is taken because the extractor receives NetworkByteOrder and handles
        /// swapping itself.
        /// </summary>
        public void ExtractNativeVariable<T>(ExtractorVariable<T> extractor, FrameHeaderHelper.NativeHeaderExtensionFlags checkFlag, ref T header) where T : struct
        {
            if (FrameExtractor.CheckExtensionPresence(this._header.HeaderExtensionFlags, FrameHeaderHelper.HeaderExtensionFlags.NATIVE))
            {
                if (FrameExtractor.CheckNativePresence(this.HeaderExtensionNative.NativeDataExtensionFlags, checkFlag))
                {
                    this._extensionOffset += extractor(Buffer.data, _extensionOffset, ref header, NetworkByteOrder);
                }
            }
        }

        /// <summary>
        /// Returns true only when the consumed extension bytes equal HeaderSizeBytes and the frame
        /// fits in what was written.
        /// </summary>
        public bool CheckSizes()
        {
            int relativeOffset = this._extensionOffset - this.Buffer.begin;
            bool check = relativeOffset == this._header.HeaderSizeBytes;

            // Example: lenWritten 1000, 60 header bytes consumed and FrameSizeBytes 1200 gives
            // FrameSizeBytes 940 and a false result.
            if (this._header.FrameSizeBytes > this.Buffer.lenWritten - relativeOffset)
            {
                this._header.FrameSizeBytes = (uint)(this.Buffer.lenWritten - relativeOffset);
                check = false;
            }
            return check;
        }
    }
}
