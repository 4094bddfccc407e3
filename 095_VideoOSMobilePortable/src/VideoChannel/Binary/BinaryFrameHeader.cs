/*
 * The fixed 36-byte sequential layout of a binary frame header, whose fields total 16+8+4+4+2+2 =
 * 36 bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace VideoOS.Mobile.Portable.VideoChannel.Binary
{
    [StructLayout(LayoutKind.Sequential, Size = 36)]
    public struct BinaryFrameHeader
    {
        public Guid VideoID;
        public UInt64 TimeStampUtcMs;
        public UInt32 FrameCount;
        public UInt32 FrameSizeBytes;
        public UInt16 HeaderSizeBytes;
        public UInt16 HeaderExtensionFlags;
    }
}
