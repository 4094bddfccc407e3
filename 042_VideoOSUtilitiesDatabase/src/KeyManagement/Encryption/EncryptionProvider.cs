/*
 * Protects a raw symmetric key with a password and reverses that, using one byte layout: an 8-byte
 * random salt followed by the ciphertext. EncryptKey draws a fresh salt on each call, so
 * encrypting the same key twice with the same password gives different bytes. DecryptKey reads the
 * salt back from the front to rebuild the same password-derived cipher. Cryptographic and argument
 * failures inside the try blocks surface as KeyStorageException with KeyEncryptionOperationFailed,
 * and EncryptionKeyReader relies on that type to tell a wrong password apart from other errors.
 */
using System;
using System.Security.Cryptography;
using Crypt = VideoOS.Common.Crypto.EncryptionFactory;

namespace VideoOS.Utilities.Database.KeyManagement.Encryption
{
    /// <inheritdoc />
    internal class EncryptionProvider : IEncryptionProvider
    {
        private const int SaltSizeInBytes = 8;

        #region IAesEncoding

        /// <inheritdoc />
        public byte[] EncryptKey(string password, byte[] key)
        {
            byte[] salt = new byte[SaltSizeInBytes];

            using (var random = new RNGCryptoServiceProvider())
            {
                random.GetBytes(salt, 0, SaltSizeInBytes);
            }

            byte[] encryptedKey;
            try
            {
                // Its result is not used here. If it throws a CryptographicException or
                // ArgumentException for the supplied key, the catch below turns that into a
                // KeyStorageException before anything is encrypted.
                Crypt.CreateSymmetric(key);

                var crypt = Crypt.CreateSymmetricFromPassword(password, salt);

                encryptedKey = crypt.EncryptSequence(key);
            }
            catch (Exception ex) when (ex is CryptographicException || ex is ArgumentException)
            {
                throw new KeyStorageException(KeyStorageErrorCode.KeyEncryptionOperationFailed, "Failed to encrypt the key with the provided password.", ex);
            }

            // Example: a 48-byte ciphertext gives a 56-byte result, with the salt at indexes 0 to
            // 7 and the ciphertext at 8 to 55. DecryptKey splits the array at the same offset.
            byte[] saltedEncryptedKey = new byte[SaltSizeInBytes + encryptedKey.Length];

            Array.Copy(salt, saltedEncryptedKey, SaltSizeInBytes);
            Array.Copy(encryptedKey, 0, saltedEncryptedKey, SaltSizeInBytes, encryptedKey.Length);

            return saltedEncryptedKey;
        }
        

        /// <inheritdoc />
        public byte[] DecryptKey(string password, byte[] saltedEncryptedKey)
        {
            byte[] salt = new byte[SaltSizeInBytes];
            Array.Copy(saltedEncryptedKey, 0, salt, 0, SaltSizeInBytes);

            int encryptedKeyLength = saltedEncryptedKey.Length - SaltSizeInBytes;
            byte[] encryptedKey = new byte[encryptedKeyLength];
            Array.Copy(saltedEncryptedKey, SaltSizeInBytes, encryptedKey, 0, encryptedKeyLength);

            try
            {
                var crypt = Crypt.CreateSymmetricFromPassword(password, salt);

                var decryptedKey = crypt.DecryptSequence(encryptedKey);

                // Runs on the decrypted bytes the same way EncryptKey runs it on the input key, so
                // a failure here is reported as a decryption failure instead of the bytes being
                // returned.
                Crypt.CreateSymmetric(decryptedKey);
                return decryptedKey;
            }
            catch (Exception ex) when (ex is CryptographicException || ex is ArgumentException)
            {
                throw new KeyStorageException(KeyStorageErrorCode.KeyEncryptionOperationFailed, "Failed to decrypt the key with the provided password.", ex);
            }
        }

        /// <inheritdoc />
        public byte[] GenerateKey()
        {
            return Crypt.GenerateSymmetric().Key;
        }
        #endregion
    }
}
