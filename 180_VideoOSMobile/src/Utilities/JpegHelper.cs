/*
 * Recognizes JPEG data by checking only the first two bytes against the start-of-image marker and
 * the last two against the end-of-image marker; bytes in between are not inspected.
 */
namespace VideoOS.Mobile.Utilities
{
    public class JpegHelper
    {
        public static readonly byte[] JpegStartCode = {0xFF, 0xD8};
        public static readonly byte[] JpegEndCode = {0xFF, 0xD9};

        public static bool IsJpeg(byte[] data)
        {
            var bIsJpeg = false;

            // Requires more than four bytes, so null, empty, or an array holding nothing but the
            // two markers is rejected.
            if (data != null && data.Length > (JpegStartCode.Length + JpegEndCode.Length))
            {
                bIsJpeg = AreTheSame(data, 0, JpegStartCode, 0, JpegStartCode.Length) &&
                          AreTheSame(data, data.Length - JpegEndCode.Length, JpegEndCode, 0, JpegEndCode.Length);
            }

            return bIsJpeg;
        }

        /// <summary>
        /// Compares length bytes from the given offsets and stops at the first mismatch; callers
        /// must keep both ranges in bounds.
        /// </summary>
        private static bool AreTheSame(byte[] first, int firstStart, byte[] second, int secondStart, int length)
        {
            var bRes = true;
            for (var i = 0; i < length; i++)
            {
                if(first[firstStart + i] != second[secondStart + i])
                {
                    bRes = false;
                    break;
                }
            }
            return bRes;
        }
    }
}
