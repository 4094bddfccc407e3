using VideoOS.Mobile.VideoChannel;

namespace VideoOS.Mobile.SDK.Server
{
    /// <summary>
    /// Mutable holder for one frame; the extension fields are only meaningful when the matching
    /// flag in FrameHeader is set.
    /// </summary>
    public class VideoFrame
    {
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
            // Native flags are only checked when the native extension is present; otherwise
            // NativeHeader is still default and would give a wrong answer.
            return FrameExtractor.CheckExtensionPresence(FrameHeader.HeaderExtensionFlags, BinaryFrameHeaderHelper.HeaderExtensionFlags.NativeExtension) &&
                   FrameExtractor.CheckNativePresence(NativeHeader.NativeDataExtensionFlags, nativeFlag);
        }
    }
}
