namespace VideoOS.Mobile.Portable.VideoChannel.Binary
{
    /// <summary>
    /// Sizes in bytes of the fixed-size frame header extensions on the wire (their StructLayout
    /// sizes), in the order in which they follow the main header.
    /// </summary>
    public static class BinaryFrameHeaderSizes
    {
        public const int headerExtSizeSize = 48;
        public const int headerExtLiveSize = 8;
        public const int headerExtPlaySize = 8;
        public const int headerExtPlayInfoSize = 16;
        public const int headerExtNativeSize = 8;
        public const int headerExtNativePlaybackSync = 16;
        public const int headerExtNativePlaybackMotionSeq = 10;
        public const int headerExtStreamSize = 52;
        public const int headerExtCarouselSize = 24;
        public const int headerExtLocationInfoSize = HeaderExtensionLocationInfo.LocationInfoSize;
        public const int headerExtDynamicSize = 16;
    }
}
