namespace VideoOS.Mobile.Portable.Utilities
{
    using System;
    using System.Linq;

    /// <summary>
    /// Static helpers that check JPEG framing and read pixel dimensions from raw bytes.
    /// </summary>
    public class JpegHelper
    {
        /// <summary>
        /// Jpeg must start and end with this two byte codes
        /// </summary>
        public static readonly byte[] JpegStartCode = new byte[] {0xFF, 0xD8};
        /// <summary>
        /// Jpeg must start and end with this two byte codes
        /// </summary>
        public static readonly byte[] JpegEndCode = new byte[] { 0xFF, 0xD9 };

        /// <summary>
        /// Check if Data is jpeg
        /// </summary>
        public static bool IsJpeg(byte[] data)
        {
            bool result = false;
            // The data must be longer than the two markers together, so a 4-byte array holding
            // only start and end codes is not treated as JPEG.
            if (data != null && data.Length > JpegStartCode.Length + JpegEndCode.Length)
            {
                result = AreTheSame(data, 0, JpegStartCode, 0, JpegStartCode.Length) && // starts with start code
                                 AreTheSame(data, data.Length - JpegEndCode.Length, JpegEndCode, 0, JpegEndCode.Length); // ends with end code
            }
            return result;
        }
        /// <summary>
        /// Check if two byte arrays are the same
        /// not using Linq to speed up things
        /// </summary>
        public static bool AreTheSame(byte[] first, int firstStart, byte[] second, int secondStart, int length)
        {
            bool result = true;
            for(int i=0;i<length;i++)
            {
                // There is no bounds check: both start + length ranges must lie inside their
                // arrays, or an IndexOutOfRangeException is thrown.
                if (first[firstStart+i] != second[secondStart+i])
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the Jpeg dimensions.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        public static Tuple<int, int> GetJpegDimensions(byte[] bytes)
        {
            // Only data that starts with SOI followed directly by an APP0 marker is parsed; any
            // other start returns null.
            if (bytes.Length < 4 || !bytes.SubArray(0,4).SequenceEqual(new byte[] { 0xFF, 0xD8, 0xFF, 0xE0}))  // no SOI or APPn
            {
                return null;
            }
            int position = 0;
            bool found = false;
            while (position + 1 < bytes.Length)
            {
                // Every segment must begin with 0xFF. The walk starts at index 0, so SOI is the
                // first marker read.
                if (bytes[position] != 0xFF)
                {
                    return null;
                }
                byte sofMarker = bytes[++position];
                // These markers have no length field, so the walk skips just the marker byte.
                if (sofMarker == 0x01 || sofMarker >= 0xD1 && sofMarker <= 0xD9)
                {
                    position++;
                    continue;
                }
                if (sofMarker == 0xC0 || sofMarker == 0xC2) // start of frame and start of frame 2
                {
                    found = true;
                    break; // found it !
                }
                if (position + 2 >= bytes.Length)
                {
                    return null;
                }
                // The length is big-endian and counts its own two bytes. For FF E0 at index 2 with
                // length 16, position goes from 4 to 20, the next marker.
                int length = ((int)bytes[++position] << 8) + bytes[position + 1];
                // A length under 2 cannot cover its own field and would stall or reverse the walk.
                if (length < 2)
                {
                    return null;
                }
                position += length;
            }
            if (!found || position + 7 >= bytes.Length)
            {
                return null;
            }
            // An SOF segment holds length (2 bytes), precision (1), height (2) and width (2). The
            // check above guarantees that width's low byte at marker + 7 exists.
            position += 3;
            int height = bytes[++position] << 8; height += bytes[++position];
            int width = bytes[++position] << 8; width += bytes[++position];
            // Width comes first in the tuple even though height is read first.
            return Tuple.Create(width, height);
        }
    }
}
