/*
 * Turns a recording server passphrase into Base64 ciphertext and back through one shared AES-256
 * helper. The helper is built lazily on first use, so both directions always use the same salt and
 * initialization vector.
 */
using System;
using System.Security.Cryptography;
using VideoOS.Utilities.Cryptography;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Recording server passphrase encryption is used whenever a recording server passphrase needs to be encrypted or decrypted. When a recording server's passphrase is fetched from actual recording servers or configuration service, encrypt it. When it needs to be stored on file system, decrypt it and write it to file.
    /// </summary>
    public static class RecordingServerPassphraseEncryption
    {
        // This encryption uses 256 bit AES and fixed 32 byte salt and fixed 16 byte initialization vector, so after encryption the result is a fixed string.
        private static readonly Lazy<EncryptionHelperFips> _encryptionHelperAes256 = new Lazy<EncryptionHelperFips>(() => new EncryptionHelperFips(FipsAlgorithm.Aes256, "<BASE64_SALT_PLACEHOLDER>", "<BASE64_IV_PLACEHOLDER>"));

        /// <summary>
        /// Reading Value builds the helper on the first call from either method. Lazy's default
        /// mode makes that construction thread-safe, so concurrent first callers share one
        /// instance.
        /// </summary>
        private static EncryptionHelperFips EncryptionHelperAes256 => _encryptionHelperAes256.Value;

        public static string EncryptStringDataToBase64String(string inputDataString)
        {
            return EncryptionHelperAes256.EncryptDataToBase64String(inputDataString);
        }

        public static string DecryptStringDataFromBase64String(string encryptedAsBase64)
        {
            // Null and empty input are returned unchanged instead of being decrypted, so a missing
            // passphrase stays missing.
            if (string.IsNullOrEmpty(encryptedAsBase64))
            {
                return encryptedAsBase64;
            }

            try
            {
                return EncryptionHelperAes256.DecryptDataFromBase64String(encryptedAsBase64);
            }
            catch (CryptographicException)
            {
                throw;
            }
        }
    }
}
