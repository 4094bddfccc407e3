/*
 * Represents one decoded video frame: the fixed header, the optional header extensions and the
 * payload bytes, held in public fields that the producer fills in. The two presence methods test
 * the header's extension flags, so a consumer can tell which extension fields hold data.
 */
using BinaryFrameHeader = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameHeader;
using BinaryFrameHeaderExtLiveEvents = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameHeaderExtLiveEvents;
using BinaryFrameHeaderExtNative = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameHeaderExtNative;
using BinaryFrameHeaderExtPlaybackEvents = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameHeaderExtPlaybackEvents;
using BinaryFrameHeaderExtSizes = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameHeaderExtSizes;
using NativeHeaderExtPlaybackSeq = VideoOS.Mobile.Portable.VideoChannel.Binary.NativeHeaderExtPlaybackSeq;
using NativeHeaderExtPlaybackSync = VideoOS.Mobile.Portable.VideoChannel.Binary.NativeHeaderExtPlaybackSync;
using NativeHeaderExtString = VideoOS.Mobile.Portable.VideoChannel.Binary.NativeHeaderExtString;
using VideoOS.Mobile.VideoChannel;

namespace VideoOS.Mobile.SDK.Server
{
    public class VideoFrame
    {
        /// <summary>
        /// Its HeaderExtensionFlags drive both presence checks. HttpVideo sets only this field,
        /// FrameExtSizes and FrameData, leaving the rest at their defaults.
        /// </summary>
        public BinaryFrameHeader FrameHeader;
        public BinaryFrameHeaderExtSizes FrameExtSizes;
        public BinaryFrameHeaderExtLiveEvents FrameExtLiveEvents;
        public BinaryFrameHeaderExtPlaybackEvents FrameExtPlaybackEvents;

        public BinaryFrameHeaderExtNative NativeHeader;
        public NativeHeaderExtPlaybackSync NativePlaybackSync;
        public NativeHeaderExtPlaybackSeq NativePlaybackMotionSeq;
        public NativeHeaderExtString NativeSignature;
        public NativeHeaderExtString NativePrivacyMask;

        public byte[] FrameData;

        public bool ExtensionPresence(BinaryFrameHeaderHelper.HeaderExtensionFlags checkFlag)
        {
            return FrameExtractor.CheckExtensionPresence(FrameHeader.HeaderExtensionFlags, checkFlag);
        }

        public bool NativePresence(BinaryFrameHeaderHelper.NativeHeaderExtensionFlags nativeFlag)
        {
            // A native flag counts only when the main header also marks native data present. For
            // example, a set native bit with the NativeData flag clear gives false.
            return FrameExtractor.CheckExtensionPresence(FrameHeader.HeaderExtensionFlags, BinaryFrameHeaderHelper.HeaderExtensionFlags.NativeData) &&
                   FrameExtractor.CheckNativePresence(NativeHeader.NativeDataExtensionFlags, nativeFlag);
        }
    }
}
