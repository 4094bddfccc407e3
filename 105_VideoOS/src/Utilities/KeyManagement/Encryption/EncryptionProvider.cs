/*
 * Wraps a symmetric key under a password-derived key and unwraps it again, using one byte layout:
 * an 8-byte random salt followed by the encrypted key. Both directions build a symmetric instance
 * from the raw key to check that it is usable. Both map cryptographic or argument failures to
 * KeyStorageException, so callers catch one type. GenerateKey supplies the raw key that is later
 * passed to EncryptKey.
 */
using System;
using System.Security.Cryptography;
using VideoOS.Utilities.Cryptography;

namespace VideoOS.Utilities.KeyManagement.Encryption
{
    class EncryptionProvider : IEncryptionProvider
    {
        /// <summary>
        /// DecryptKey uses the same value to split the stored buffer, so changing it makes keys
        /// that are already stored unreadable.
        /// </summary>
        private const int SaltSizeInBytes = 8;

        /// <summary>
        /// Encrypts the key with the password
        /// </summary>
        public byte[] EncryptKey(string password, byte[] key)
        {
            var salt = new byte[SaltSizeInBytes];
            using (var rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(salt, 0, SaltSizeInBytes);
            }

            byte[] encryptedKey;
            try
            {
                EncryptionFactory.CreateSymmetric(key); // This call is necessary to verify the key.
                var encryptionInstance = EncryptionFactory.CreateSymmetricFromPassword(password, salt);
                encryptedKey = encryptionInstance.EncryptSequence(key);
            }
            catch (Exception ex) when (ex is CryptographicException || ex is ArgumentException)
            {
                // Both failure kinds share one error code; KeyManager.CanDecryptBytePassword turns
                // any such failure into false.
                throw new KeyStorageException(KeyStorageErrorCode.KeyEncryptionOperationFailed, "Failed to encrypt the key with the provided password.", ex);
            }

            // For example, a 32-byte encrypted key gives 40 bytes: the salt at 0–7 and the
            // encrypted key from 8.
            var saltedEncryptedKey = new byte[SaltSizeInBytes + encryptedKey.Length];
            Array.Copy(salt, saltedEncryptedKey, SaltSizeInBytes);
            Array.Copy(encryptedKey, 0, saltedEncryptedKey, SaltSizeInBytes, encryptedKey.Length);

            return saltedEncryptedKey;
        }

        /// <summary>
        /// Decrypts the key with the provided password
        /// </summary>
        public byte[] DecryptKey(string password, byte[] saltedEncryptedKey)
        {
            var salt = new byte[SaltSizeInBytes];
            // A buffer shorter than 8 bytes throws ArgumentException here, outside the try, so it
            // is not wrapped as KeyStorageException; exactly 8 bytes leaves an empty encrypted
            // key.
            Array.Copy(saltedEncryptedKey, 0, salt, 0, SaltSizeInBytes);

            var encryptedKeyLength = saltedEncryptedKey.Length - SaltSizeInBytes;
            var encryptedKey = new byte[encryptedKeyLength];
            Array.Copy(saltedEncryptedKey, SaltSizeInBytes, encryptedKey, 0, encryptedKeyLength);

            try
            {
                var encryptionInstance = EncryptionFactory.CreateSymmetricFromPassword(password, salt);
                var key = encryptionInstance.DecryptSequence(encryptedKey);

                EncryptionFactory.CreateSymmetric(key); // This call is necessary to verify the key.
                return key;
            }
            catch (Exception ex) when (ex is CryptographicException || ex is ArgumentException)
            {
                throw new KeyStorageException(KeyStorageErrorCode.KeyEncryptionOperationFailed, "Failed to decrypt the key with the provided password.", ex);
            }
        }

        /// <summary>
        /// Generates a cryptographically secure random symmetric key.
        /// </summary>
        /// <returns>A cryptographically secure key</returns>
        public byte[] GenerateKey()
        {
            var key = EncryptionFactory.GenerateSymmetric();
            return key.Key;
        }
    }
}
