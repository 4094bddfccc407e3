/*
 * Video codec identifiers as uint constants, in the same style as AudioCodecType, with
 * non-contiguous values.
 */
namespace VideoOS.Platform.DriverFramework.Data
{
    public static class VideoCodecType
    {
        public const uint JPEG = 0x00000001;
        public const uint MPEG4 = 0x00000004;
        public const uint H264 = 0x0000000A;
        public const uint H265 = 0x0000000E;
        public const uint MxPEG = 0x00000080;
    }
}
