/*
 * Tests and sets StreamInfoFieldsFlags bits in a stream info extension's Fields word. A multi-bit
 * flag passes CheckForMask only when all its bits are set.
 */
using System;

namespace VideoOS.Mobile.Portable.VideoChannel.Binary
{
    public static class HeaderExtensionStreamInfoExtensions
    {
        public static bool CheckForMask(this ref HeaderExtensionStreamInfo header, BinaryFrameHeaderHelper.StreamInfoFieldsFlags flags)
        {
            return (header.Fields & (UInt32) flags) == (UInt32) flags;
        }

        /// <summary>
        /// An OR never clears a bit. Present fields are marked on a header that starts with Fields
        /// at zero.
        /// </summary>
        public static void SetMask(this ref HeaderExtensionStreamInfo header, BinaryFrameHeaderHelper.StreamInfoFieldsFlags flags)
        {
            header.Fields |= (UInt32) flags;
        }
    }
}
