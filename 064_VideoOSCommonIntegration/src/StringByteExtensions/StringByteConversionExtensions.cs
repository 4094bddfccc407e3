/*
 * Converts between byte arrays and hexadecimal strings, two characters per byte. Parsing accepts
 * either letter case and output is always uppercase. IsValidByteString lets callers test a string
 * without catching the exceptions that ParseAsBytes throws.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace VideoOS.Common.Integration.StringByteExtensions
{
    public static class StringByteConversionExtensions
    {
        public static bool IsValidByteString(this string input)
        {
            if (input == null)
            {
                return false;
            }
            if (input.Length % 2 != 0)
            {
                return false;
            }
            // An empty string passes, which is consistent with ParseAsBytes returning an empty
            // array for it.
            return Regex.IsMatch(input, "^[a-f0-9]*$", RegexOptions.IgnoreCase);
        }

        public static byte[] ParseAsBytes(this string input)
        {
            if (input == null)
            {
                throw new ArgumentNullException(nameof(input));
            }
            if (input.Length % 2 != 0)
            {
                throw new ArgumentException("Input string must contain an equal number of characters", nameof(input));
            }
            // Example: "0aFF" gives a 2-byte buffer holding 0x0A and 0xFF.
            byte[] buffer = new byte[input.Length / 2];
            ParseStringAsBytes(input, buffer);
            return buffer;
        }

        private static void ParseStringAsBytes(string input, byte[] buffer)
        {
            if (input == null)
            {
                throw new ArgumentNullException(nameof(input));
            }
            if (buffer == null)
            {
                throw new ArgumentNullException(nameof(buffer));
            }
            if (input.Length % 2 != 0)
            {
                throw new ArgumentException("Input string must contain an equal number of characters", nameof(input));
            }
            if (buffer.Length < input.Length / 2)
            {
                throw new ArgumentException("Size of buffer too small.", nameof(buffer));
            }
            for (int i = 0; i < input.Length; i += 2)
            {
                try
                {
                    // A pair that is not valid hex raises FormatException, which is rethrown as
                    // ArgumentException so callers see a single exception type for bad input.
                    buffer[i / 2] = Convert.ToByte(input.Substring(i, 2), 16);
                }
                catch (FormatException fe)
                {
                    throw new ArgumentException("Input string contains invalid characters.", nameof(input), fe);
                }
            }
        }

        public static string AsString(this byte[] input)
        {
            if (input == null)
            {
                throw new ArgumentNullException(nameof(input));
            }
            // X2 pads each byte to two digits, so 10 becomes "0A" and an empty array becomes "".
            return string.Join("", input.Select(b => b.ToString("X2", CultureInfo.InvariantCulture)));
        }
    }
}
