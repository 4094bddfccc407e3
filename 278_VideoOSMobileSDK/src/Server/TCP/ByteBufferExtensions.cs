/*
 * Finds a 16-byte separator in a ByteBuffer's data, giving the absolute index of the first match
 * from offset, or -1. FrameSeparator uses these to locate frame starts and to check that a frame
 * is followed by the next separator.
 */
using VideoOS.Mobile.MetaChannel;

namespace VideoOS.Mobile.SDK.Server.TCP
{
    internal static class ByteBufferExtensions
    {
        /// <summary>
        /// Length of the separator; FrameSeparator also skips this many bytes past a separator that
        /// does not start a valid frame.
        /// </summary>
        public const int GuidLenBytes = 16;

        public static int FindSeparator(this ByteBuffer Buffer, byte[] VideoId)
        {
            int idxFound = -1;
            // Stops 16 bytes before end so a full comparison always fits.
            for (int i = Buffer.offset; i < (Buffer.end - GuidLenBytes); i++)
                if (Buffer.IsSeparator(VideoId, i))
                {
                    idxFound = i;
                    break;
                }

            return idxFound;
        }

        /// <summary>
        /// VideoId must hold at least 16 bytes, since each is indexed.
        /// </summary>
        public static bool IsSeparator(this ByteBuffer Buffer, byte[] VideoId, int CheckOffset)
        {
            bool found = false;

            // Positions at or beyond data.Length - 16 return false instead of indexing past the
            // array, so a separator ending exactly at the array end is not matched.
            if (CheckOffset < (Buffer.data.Length - GuidLenBytes))
            {
                found = (Buffer.data[CheckOffset + 0] == VideoId[0] &&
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
                    Buffer.data[CheckOffset + 15] == VideoId[15]);
            }

            return found;
        }
    }
}
