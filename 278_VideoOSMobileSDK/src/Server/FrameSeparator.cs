using BinaryFrameHeader = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameHeader;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.SDK.Server.TCP;
using VideoOS.Mobile.VideoChannel;

namespace VideoOS.Mobile.SDK.Server
{
    /// <summary>
    /// Parse "multiple" frames inside a buffer, extracting them using the C# type FrameExtractor.
    /// </summary>
    public class FrameSeparator
    {
        /// <summary>
        /// Go through buffer and find frames.
        /// </summary>
        /// <param name="buffer">Data to parse for at least 1 frame.</param>
        /// <param name="separator">Separator to look for in data.</param>
        /// <param name="newFrame">Parsed frame callback.</param>
        /// <param name="networkByteOrder">Should it convert from/to network byte order, false=no/true=yes.</param>
        public static void ProcessBuffer(ByteBuffer buffer, byte[] separator, OnVideoFrame newFrame, bool networkByteOrder = false)
        {
            int idxEOC = -1;

            while (true)
            {
                //Find next separator location.
                idxEOC = ByteBufferExtensions.FindSeparator(buffer, separator);

                if (idxEOC < 0)
                {
                    // With no marker left, all buffered bytes are dropped.
                    buffer.Clear();
                    return;
                }

                int dist = idxEOC - buffer.begin;

                // Skips any bytes before the marker so the frame header starts at begin.
                buffer.offset += dist;
                buffer.lenWritten -= dist;

                // Thirty-six bytes is the fixed header size; fewer means wait for more data.
                if (buffer.lenWritten < 36)
                    return;

                BinaryFrameHeader tHeader = new BinaryFrameHeader();

                BinaryFrameHeaderHelper.ByteArrToStructure(buffer.data, buffer.begin, ref tHeader);

                if (networkByteOrder)
                    BinaryFrameInvertor.Invert(ref tHeader);

                // A frame counts as whole only when a marker sits right after header plus data;
                // e.g. header 60 and data 1000 expects the next marker at offset 1060.
                uint possibleNextSep = tHeader.HeaderSizeBytes + tHeader.FrameSizeBytes;
                if (possibleNextSep + ByteBufferExtensions.GuidLenBytes > buffer.lenWritten)
                {
                    // The frame fits the buffer but has not fully arrived yet, so wait for more
                    // data.
                    if (possibleNextSep + ByteBufferExtensions.GuidLenBytes <= buffer.data.Length)
                        break;

                    // A frame too big for the buffer, or with no marker where one should be, is
                    // skipped past its marker and the search resumes.
                    buffer.MoveOffset(ByteBufferExtensions.GuidLenBytes);
                }
                else if (!ByteBufferExtensions.IsSeparator(buffer, separator, (int)(buffer.begin + possibleNextSep)))
                    buffer.MoveOffset(ByteBufferExtensions.GuidLenBytes);
                else
                {
                    FrameExtractor.ExtractFrame(buffer, newFrame, tHeader, networkByteOrder);

                    buffer.MoveOffset((int)possibleNextSep);
                }
            }
        }
    }
}
