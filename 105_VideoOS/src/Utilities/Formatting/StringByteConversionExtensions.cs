using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Linq;

namespace VideoOS.Utilities.Formatting
{
    /// <summary>
    /// Extension helpers that move between hex text and byte arrays, two characters per byte, so
    /// "1af3" is the two bytes 0x1A and 0xF3.
    /// </summary>
    public static class StringByteConversionExtensions
    {
        private const string VALID_BYTES_REGEX = "^[a-f0-9]*$"; // Only hex strings allowed

        /// <summary>
        /// Validate a string representation of a hex-based byte array.
        /// Example value: "1af3".  Strings are expected to have pairs of hex chars.
        /// </summary>
        /// <param name="input">Input hex string.  Example: "1af3"</param>
        /// <returns>Validation result value.</returns>
        public static bool IsValidByteString(this string input)
        {
            if (input == null)
                return false;

            // An odd length cannot split into whole bytes, so it is rejected before the regex
            // runs; an empty string passes both checks and is valid.
            if (input.Length % 2 != 0) 
                return false;

            // IgnoreCase lets upper-case digits such as "1AF3" match the lower-case pattern.
            return Regex.IsMatch(input, VALID_BYTES_REGEX, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Parses the given string as a hex-based byte array. 
        /// Example value: "1af3"
        /// </summary>
        /// <param name="input">Input hex string.  Example: "1af3"</param>
        /// <exception cref="ArgumentNullException">Thrown if input is null.</exception>
        /// <exception cref="ArgumentException">Thrown if input is an odd number of bytes.</exception>
        public static byte[] ParseAsBytes(this string input)
        {
            if (input == null) 
                throw new ArgumentNullException("input");

            if (input.Length % 2 != 0) 
                throw new ArgumentException("Input string must contain an equal number of characters", "input");

            // Half the character count, so a 4-character string such as "1af3" gives a 2-byte
            // buffer.
            byte[] buffer = new byte[input.Length/2];
            ParseStringAsBytes(input, buffer);
            return buffer;
        }

        /// <summary>
        /// Parses the given string as a hex-based byte array. 
        /// Example value: "1af3"
        /// </summary>
        /// <param name="input">Input hex string.  Example: "1af3"</param>
        /// <param name="buffer">Pre-allocated buffer into which the parsed values will be copied.</param>
        /// <exception cref="ArgumentNullException">Thrown if input or buffer are null.</exception>
        /// <exception cref="ArgumentException">Thrown if input is an odd number of bytes or buffer is too small.</exception>
        private static void ParseStringAsBytes(string input, byte[] buffer)
        {
            if (input == null) throw new ArgumentNullException("input");
            if (buffer == null) throw new ArgumentNullException("buffer");
            if (input.Length % 2 != 0) throw new ArgumentException("Input string must contain an equal number of characters", "input");
            if (buffer.Length < input.Length / 2) throw new ArgumentException("Size of buffer too small.", "buffer");

            for (int ct = 0; ct < input.Length; ct += 2)
            {
                try
                {
                    // Each pair of characters is read as one base-16 byte; a non-hex pair raises
                    // FormatException, which is rethrown as ArgumentException.
                    buffer[ct / 2] = Convert.ToByte(input.Substring(ct, 2), 16);
                }
                catch (FormatException ex)
                {
                    // Just in case some bad input gets through.
                    throw new ArgumentException("Input string contains invalid characters.", "input", ex);
                }
            }
        }

        /// <summary>
        /// Prints the given byte array as a hex-based string. 
        /// Example output: "1af3"
        /// </summary>
        /// <param name="input">Byte array to print.</param>
        public static string AsString(this byte[] input)
        {
            if (input == null) throw new ArgumentNullException("input");

            // "X2" always writes two upper-case digits per byte, so output is "1AF3" rather than
            // "1af3", and a byte array from ParseAsBytes round-trips with changed case.
            string result = string.Join("", input.Select(b => b.ToString("X2", CultureInfo.InvariantCulture)));
            return result;
        }
    }
}
