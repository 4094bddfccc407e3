/*
 * Four-character codes for raw data types: each value packs four ASCII letters into a uint with
 * the first letter in the top byte, so J, P, E, G gives 0x4A504547.
 */
using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Portable.VideoChannel
{
    public enum RawDataType : uint
    {
		[Description("NULL")]   Unsupported = 0x00000000, //   "NULL"
		[Description("JPEG")]   Jpeg = 'J' << 24 | 'P' << 16 | 'E' << 8 | 'G', //   "JPEG"
		[Description("H264")]   H264 = 'H' << 24 | '2' << 16 | '6' << 8 | '4', //   "H264"
		[Description("H265")]   H265 = 'H' << 24 | '2' << 16 | '6' << 8 | '5', //   "H265"
		[Description("META")]   Metadata = 'M' << 24 | 'E' << 16 | 'T' << 8 | 'A', //   "META"
    }
}
