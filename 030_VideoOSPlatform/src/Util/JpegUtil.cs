namespace VideoOS.Platform.Util
{
    /// <summary>
    /// Helper class for JPEG data handling
    /// </summary>
    public static class JpegUtil
    {
        /// <summary>
        /// Finds width and height of JPEG data. The data must be complete!
        /// </summary>
        /// <param name="data">jpeg data</param>
        /// <param name="width">width</param>
        /// <param name="height">height</param>
        /// <returns>true of width and height found</returns>
        public static bool FindWidthHeight(byte[] data, out int width, out int height)
        {
            width = 0;
            height = 0;

            int i = 0;
            // This requires SOI followed by an APP0 marker, so JPEGs whose first segment is not
            // APP0 return false.
            if (data != null && data.Length > 10 && (data[i + 0] == 0xFF && data[i + 1] == 0xD8 && data[i + 2] == 0xFF && data[i + 3] == 0xE0))
            {
                i += 4;
                // The identifier bytes come just after APP0's two-byte length, which sits at i and
                // i+1.
                if (data[i + 2] == 'J' && data[i + 3] == 'F' && data[i + 4] == 'I' && data[i + 5] == 'F' && data[i + 6] == 0x00)
                {
                    // Segment lengths are big-endian and include their own two length bytes but
                    // not the marker. For example, bytes 0x00 0x10 give a length of 16.
                    int block_length = data[i + 0] * 256 + data[i + 1];
                    while (i < data.Length)
                    {
                        i += block_length;
                        // This keeps i+8 readable, the last byte of the width field in a SOF0
                        // segment.
                        if (i + 8 >= data.Length)
                        {
                            return false;
                        }
                        if (data[i] != 0xFF)
                            return false;
                        // Only SOF0 (baseline) is recognised; other frame types such as
                        // progressive ones are skipped until the data runs out.
                        if (data[i + 1] == 0xC0)
                        {
                            // In SOF0 the height comes before the width. i+4 is the precision
                            // byte.
                            height = data[i + 5] * 256 + data[i + 6];
                            width = data[i + 7] * 256 + data[i + 8];
                            return true;
                        }
                        i += 2;
                        // A zero length would stop i from advancing, but the next step moves past
                        // the marker bytes, so the loop still ends.
                        block_length = data[i] * 256 + data[i + 1];
                    }
                }
            }
            return false;
        }
    }
}
