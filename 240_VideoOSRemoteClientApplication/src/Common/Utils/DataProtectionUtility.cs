using System;
using System.Security.Cryptography;
using System.Text;

namespace VideoOS.RemoteClient.Application.Common.Utils
{
    /// <summary>
    /// Utilities relating to protecting sensitive data
    /// </summary>
    public static class DataProtectionUtility
    {
        /// <summary>
        /// Protects the specified data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="userName">Should be the name of the user, but we cannot rely on this because of UNC paths. So we use a fixed name</param>
        public static string Protect(string data, string userName)
        {
            var bytesToEncrypt = Encoding.UTF8.GetBytes(data);
            // Whitespace or null userName means no extra entropy. Unprotect must receive an
            // equivalent userName, or decryption fails.
            var additionalEntropy = !string.IsNullOrWhiteSpace(userName) ? Encoding.UTF8.GetBytes(userName) : null;
            // Two layers: the CurrentUser protection is wrapped in a LocalMachine one. The result
            // can only be opened by the same user on the same machine.
            var encryptedResult = ProtectedData.Protect(bytesToEncrypt, additionalEntropy, DataProtectionScope.CurrentUser);
            encryptedResult = ProtectedData.Protect(encryptedResult, additionalEntropy, DataProtectionScope.LocalMachine);
            return Convert.ToBase64String(encryptedResult);
        }

        /// <summary>
        /// Unprotects the specified data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="userName">Should be the name of the user, but we cannot rely on this because of UNC paths. So we use a fixed name</param>
        public static string Unprotect(string data, string userName)
        {
            var encryptedBytes = Convert.FromBase64String(data);
            var additionalEntropy = !string.IsNullOrWhiteSpace(userName) ? Encoding.UTF8.GetBytes(userName) : null;
            // The layers are removed in reverse order: machine first, then user. Swapping them
            // makes Unprotect throw CryptographicException.
            var decryptedResult = ProtectedData.Unprotect(encryptedBytes, additionalEntropy, DataProtectionScope.LocalMachine);
            decryptedResult = ProtectedData.Unprotect(decryptedResult, additionalEntropy, DataProtectionScope.CurrentUser);
            return Encoding.UTF8.GetString(decryptedResult);
        }
    }
}
