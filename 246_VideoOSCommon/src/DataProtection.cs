using System;
using System.Security.Cryptography;
using System.Text;

namespace VideoOS.Common
{
    /// <summary>
    /// Provides Windows data protection methods.
    /// </summary>
    public static class DataProtection
    {
        /// <summary>
        /// Simple wrapper class for the CryptProtectData method in crypt32.
        /// </summary>
        /// <param name="data">string to protect</param>
        /// <returns>encrypted data</returns>
        public static string Protect(string data)
        {
            // Protected data can be decrypted only under the same Windows user account, because
            // CurrentUser scope is used. The result is Base64 so it can be stored as text.
            var bytesToProtect = Encoding.Unicode.GetBytes(data);
            var additionalEntropy = new byte[1];
            var encryptedBytes = ProtectedData.Protect(bytesToProtect, additionalEntropy, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(encryptedBytes);
        }

        /// <summary>
        /// Simple wrapper for the CryptUnProtectData method in crypt32.
        /// </summary>
        /// <param name="data">encrypted data to unprotect</param>
        /// <returns></returns>
        public static string Unprotect(string data)
        {
            var bytesToProtect = Convert.FromBase64String(data);
            // Must be the same entropy bytes as in Protect, or Unprotect throws a
            // CryptographicException.
            var additionalEntropy = new byte[1];
            var decryptedBytes = ProtectedData.Unprotect(bytesToProtect, additionalEntropy, DataProtectionScope.CurrentUser);
            return Encoding.Unicode.GetString(decryptedBytes);
        }
    }
}
