using VideoOS.Mobile.Portable.VideoChannel.Binary;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Video
{
    /// <summary>
    /// All data associated with a Video frame.
    /// </summary>
    public class VideoFrame
    {
        /// <summary>
        /// The main header section of a frame
        /// </summary>
        public MainHeaderExt MainHeader;

        /// <summary>
        /// Section reporting size of extended headers, optionally included.
        /// </summary>
        public HeaderExtensionSize HeaderExtensionSize;

        /// <summary>
        /// Live event information attached to frame
        /// </summary>
        public HeaderExtensionLiveEvents HeaderExtensionLiveEvents;

        /// <summary>
        /// Playback event information attached to frame
        /// </summary>
        public HeaderExtensionPlaybackEvents HeaderExtensionPlaybackEvents;

        /// <summary>
        /// Playback information attached to frame
        /// </summary>
        public HeaderExtensionPlaybackInfo HeaderExtensionPlaybackInfo;

        /// <summary>
        /// Extended native header
        /// </summary>
        public HeaderExtensionNative HeaderExtensionNative;

        /// <summary>
        /// Synch playback header
        /// </summary>
        public HeaderExtensionNativePlaybackSync HeaderExtensionNativePlaybackSync;

        /// <summary>
        /// Motion Sequence playback header
        /// </summary>
        public HeaderExtensionNativePlaybackMotionSeq HeaderExtensionNativePlaybackMotionSeq;

        /// <summary>
        /// Salvo signature of frame
        /// </summary>
        public HeaderExtensionNativeString HeaderExtensionNativeSignature;

        /// <summary>
        /// Privacy mask of frame
        /// </summary>
        public HeaderExtensionNativeString HeaderExtensionNativePrivacyMask;

        /// <summary>
        /// Additional information about attached stream
        /// </summary>
        public HeaderExtensionStreamInfo HeaderExtensionStreamInfo;

        /// <summary>
        /// Information about attached carousel - list of streams not being delivered
        /// </summary>
        public HeaderExtensionCarouselInfo HeaderExtensionCarouselInfo;

        /// <summary>
        /// PTZ overlay field of view.
        /// </summary>
        public HeaderExtensionLocationInfo HeaderExtensionLocationInfo;

        /// <summary>
        /// Payload section of frame
        /// </summary>
        public byte[] Data;

        /// <summary>
        /// Check for presence of extension header.
        /// </summary>
        /// <param name="checkFlag">flag of interest</param>
        /// <returns>True if present</returns>
        public bool ExtensionPresence(BinaryFrameHeaderHelper.HeaderExtensionFlags checkFlag)
        {
            // Tests only the flag bits in the main header; it says nothing about whether the
            // matching extension field was actually filled.
            return FrameExtractor.CheckExtensionPresence(MainHeader.HeaderExtensionFlags, checkFlag);
        }

        /// <summary>
        /// Check presence individual fields in native extended header
        /// </summary>
        /// <param name="nativeFlag">Flag to check</param>
        /// <returns>True if val flag is contained</returns>
        public bool NativePresence(BinaryFrameHeaderHelper.NativeHeaderExtensionFlags nativeFlag)
        {
            // The && short-circuits, so native flags are read only when the main header announces
            // the native extension.
            return FrameExtractor.CheckExtensionPresence(MainHeader.HeaderExtensionFlags, BinaryFrameHeaderHelper.HeaderExtensionFlags.NATIVE)
                   &&
                   FrameExtractor.CheckNativePresence(HeaderExtensionNative.NativeDataExtensionFlags, nativeFlag);
        }
    }
}
