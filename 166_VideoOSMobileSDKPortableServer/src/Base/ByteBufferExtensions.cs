/*
 * Searches a ByteBuffer for a 16-byte separator pattern, the video id bytes, so a stream can be
 * split into frames. FindSeparator scans positions starting at the buffer's offset and asks
 * IsSeparator at each one, returning the first match.
 */
using VideoOS.Mobile.Portable.MetaChannel;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    internal static class ByteBufferExtensions
    {
        /// <summary>
        /// Length of a Guid in bytes; the separator is always compared over exactly this many
        /// bytes.
        /// </summary>
        public const int GuidLenBytes = 16;

        public static int FindSeparator(this ByteBuffer Buffer, byte[] VideoId)
        {
            int foundIndex = -1;

            // Only positions below end minus 16 are tried, and -1 is returned when none matches;
            // e.g. offset 0 and end 40 tries positions 0 to 23.
            for (int i = Buffer.offset; i < Buffer.end - GuidLenBytes; ++i)
            {
                if (Buffer.IsSeparator(VideoId, i))
                {
                    foundIndex = i;
                    break;
                }
            }

            return foundIndex;
        }

        public static bool IsSeparator(this ByteBuffer Buffer, byte[] VideoId, int CheckOffset)
        {
            bool isSeparator =  false;
            // A position at or past data.Length minus 16 yields false without comparing, so reads
            // stay inside data; VideoId must hold at least 16 bytes.
            if (CheckOffset < Buffer.data.Length - GuidLenBytes)
            {
                isSeparator = Buffer.data[CheckOffset] == VideoId[0] &&
                    Buffer.data[CheckOffset + 1] == VideoId[1] &&
                    Buffer.data[CheckOffset + 2] == VideoId[2] &&
                    Buffer.data[CheckOffset + 3] == VideoId[3] &&
                    Buffer.data[CheckOffset + 4] == VideoId[4] &&
                    Buffer.data[CheckOffset + 5] == VideoId[5] &&
                    Buffer.data[CheckOffset + 6] == VideoId[6] &&
                    Buffer.data[CheckOffset + 7] == VideoId[7] &&
                    Buffer.data[CheckOffset + 8] == VideoId[8] &&
                    Buffer.data[CheckOffset + 9] == VideoId[9] &&
                    Buffer.data[CheckOffset + 10] == VideoId[10] &&
                    Buffer.data[CheckOffset + 11] == VideoId[11] &&
                    Buffer.data[CheckOffset + 12] == VideoId[12] &&
                    Buffer.data[CheckOffset + 13] == VideoId[13] &&
                    Buffer.data[CheckOffset + 14] == VideoId[14] &&
                    Buffer.data[CheckOffset + 15] == VideoId[15];
            }
            return isSeparator;
        }
    }
}
