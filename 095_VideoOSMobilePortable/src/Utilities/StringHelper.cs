/*
 * Provides string and byte helpers for replacing characters with underscores, hex and base64url
 * encoding, and parsing separated GUID lists.
 */
namespace VideoOS.Mobile.Portable.Utilities
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public static class StringHelper
    {
        public static string ReplaceFirst(this string text, string oldValue, string newValue, StringComparison comparisonType)
        {
            // Only the first match is replaced, so replacing "b" with "c" in "a-b-b" gives
            // "a-c-b". With no match, the text is returned unchanged.
            int location = text.IndexOf(oldValue, comparisonType);
            if (location < 0) { return text; }
            return text.Substring(0, location) + newValue + text.Substring(location + oldValue.Length);
        }
        public static string ReplaceXssAttackChars(this string input)
        {
            return input.Replace('<', '_').Replace('>', '_').Replace('&', '_').Replace('"', '_').Replace(':', '_');
        }
        public static string ReplaceUrlReservedChars(this string input)
        {
            return input.Replace('#', '_').Replace('=', '_').Replace('?', '_').Replace('\\', '_').Replace('/', '_').Replace('%', '_').Replace('*', '_').Replace('+', '_');
        }
        public static string ByteArrayToString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            // Each byte becomes two lowercase hex digits, so {0xAB, 0x01} gives "ab01".
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        public static byte[] StringToByteArray(String hex)
        {
            int NumberChars = hex.Length;
            byte[] bytes = new byte[NumberChars / 2];
            // Reads two characters per byte in base 16 and accepts either case, so the input must
            // have even length.
            for (int i = 0; i < NumberChars; i += 2)
                bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            return bytes;
        }

        public static List<Guid> ToGuids(this string guids, char separator=',')
        {
            var result = new List<Guid>();
            if (!string.IsNullOrEmpty(guids))
            {
                var temp = Guid.Empty;
                // Where and Select run lazily per element, so Select reads the temp that TryParse
                // in Where has just set for the same entry. Entries that fail to parse are
                // dropped.
                result = guids.Split(separator)
                    .Where(x => Guid.TryParse(x, out temp))
                    .Select(_ => temp)
                    .ToList();
            }
            return result;
        }

        public static string GetBase64urlEncodedString(byte[] bytes)
        {
            // Uses the URL-safe base64 alphabet and strips the padding, so one byte encodes to two
            // characters instead of four.
            return Convert.ToBase64String(bytes)
                .Replace('+', '-')
                .Replace('/', '_')
                .TrimEnd('=');
        }
    }
}
