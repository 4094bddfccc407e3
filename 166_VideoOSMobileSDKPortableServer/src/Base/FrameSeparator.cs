/*
 * Splits a byte stream into video frames marked by a separator. Each pass finds the next
 * separator, reads the 40-byte main header there and hands the frame to FrameExtractor once the
 * whole frame and the following separator are in the buffer. It returns to wait for more data, and
 * when a size cannot be right it skips 16 bytes and searches again.
 */
using System.Linq;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Binary;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    using System;
    using VideoOS.Mobile.Portable.Log;

    public class FrameSeparator
    {
        public static void ProcessBuffer(ByteBuffer buffer, byte[] separator, Video.OnVideoFrame newFrame, bool networkByteOrder, Action<ByteBuffer, UInt32> onRequireBiggerBuffer = null)
        {
            do
            {
                var foundOffset = buffer.FindSeparator(separator);
                if (foundOffset < 0)
                {
                    buffer.Clear();
                    return;
                }

                // Drops the bytes before the separator so the header is read at buffer.begin.
                var offsetMove = (int)(foundOffset - buffer.begin);
                buffer.offset += offsetMove;
                buffer.lenWritten -= offsetMove;

                if (buffer.lenWritten < 40)
                {
                    //We don't have yet enough data for the base header
                    return;
                }

                var mainHeader = FrameExtractor.ExtractMainHeader(buffer, networkByteOrder);

                var computedSize = mainHeader.HeaderSizeBytes + mainHeader.FrameSizeBytes;

                // The buffer must hold 16 bytes beyond the frame: a 40-byte header and a 1000-byte
                // frame need lenWritten of at least 1056.
                if (computedSize > (buffer.lenWritten - 16))
                {
                    // A frame too big even for the whole buffer asks the caller to enlarge it; if
                    // it still does not fit, the size is taken as bad and the search moves 16
                    // bytes on.
                    if (computedSize > buffer.data.Length - 16)
                    {
                        if (onRequireBiggerBuffer != null)
                            onRequireBiggerBuffer(buffer, computedSize);
                    }
                    // See if we still need more data to be read, or the error was so high we need to restart from now
                    if (computedSize <= buffer.data.Length - 16) return;
                    buffer.MoveOffset(16);
                    continue;
                }
                // A genuine frame is followed by another separator; otherwise this match is
                // treated as false and skipped.
                bool isSeparator = buffer.IsSeparator(separator, (int)(buffer.begin + computedSize));
                if (!isSeparator)
                {
                    buffer.MoveOffset(16);
                    continue;
                }          

                FrameExtractor.ExtractFrame(buffer, newFrame, mainHeader, networkByteOrder);
                buffer.MoveOffset((int)computedSize);
            } while (true);
        }
    }
}
