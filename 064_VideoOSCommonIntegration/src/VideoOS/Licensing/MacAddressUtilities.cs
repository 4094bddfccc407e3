using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace VideoOS.Licensing
{
    /// <summary>
    /// MAC addresses as the licences name them: hardware is licensed by the hash of its MAC address.
    /// </summary>
    public static class MacAddressUtilities
    {
        /// <summary>The MAC address that hardware without one is licensed under.</summary>
        public const string EmptyMacAddress = "000000000000";

        /// <summary>True for a missing MAC address or one that is all zeros (separators aside).</summary>
        public static bool IsEmptyMacAddress(string macAddress)
        {
            return string.IsNullOrEmpty(macAddress) || Normalize(macAddress).All(c => c == '0');
        }

        /// <summary>
        /// The hash of a MAC address: upper-case hex of the SHA-1 of its twelve hex digits (upper case,
        /// without separators) in UTF-16.
        /// </summary>
        public static string CreateMacAddressHashString(string macAddress)
        {
            if (macAddress == null)
                throw new ArgumentNullException(nameof(macAddress));
            using (SHA1 sha = SHA1.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.Unicode.GetBytes(Normalize(macAddress)));
                return string.Concat(hash.Select(b => b.ToString("X2", CultureInfo.InvariantCulture)));
            }
        }

        private static string Normalize(string macAddress)
        {
            return new string(macAddress.Where(Uri.IsHexDigit).ToArray()).ToUpperInvariant();
        }
    }
}
