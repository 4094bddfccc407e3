/*
 * Encrypts and decrypts the master key under a password, keeping a random salt next to the
 * ciphertext. The output is the 8-byte salt followed by the encrypted bytes. DecryptKey splits
 * that layout back apart before deriving the same cipher from the password and salt.
 */
using System;
using System.Security.Cryptography;
using VideoOS.Utilities.Cryptography;

namespace VideoOS.Common.EnvironmentServices.KeyManagement.Encryption
{
    internal class EncryptionProvider : IEncryptionProvider
    {
        private const int SaltSizeInBytes = 8;

        public byte[] EncryptKey(string password, byte[] key)
        {
            var salt = new byte[SaltSizeInBytes];
            using (var rng = new RNGCryptoServiceProvider())
            {
                // A fresh salt per call means the same key and password give a different blob each
                // time.
                rng.GetBytes(salt, 0, SaltSizeInBytes);
            }

            byte[] encryptedKey;
            try
            {
                encryptedKey = EncryptionFactory.CreateSymmetricFromPassword(password, salt).EncryptSequence(key);
            }
            catch (CryptographicException e)
            {
                throw new KeyStorageException(KeyStorageErrorCode.KeyEncryptionOperationFailed, "Failed to encrypt the key with the provided password.", e);
            }

            // Example: a 48-byte ciphertext gives a 56-byte result, with the salt in bytes 0 to 7
            // and the ciphertext from byte 8.
            var saltedEncryptedKey = new byte[SaltSizeInBytes + encryptedKey.Length];
            Array.Copy(salt, saltedEncryptedKey, SaltSizeInBytes);
            Array.Copy(encryptedKey, 0, saltedEncryptedKey, SaltSizeInBytes, encryptedKey.Length);

            return saltedEncryptedKey;
        }

        public byte[] DecryptKey(string password, byte[] saltedEncryptedKey)
        {
            var salt = new byte[SaltSizeInBytes];
            // Input shorter than 8 bytes makes this copy throw ArgumentException, which is not
            // wrapped in KeyStorageException.
            Array.Copy(saltedEncryptedKey, 0, salt, 0, 8);
            var encryptedKeyLength = saltedEncryptedKey.Length - SaltSizeInBytes;
            var encryptedKey = new byte[encryptedKeyLength];
            Array.Copy(saltedEncryptedKey, SaltSizeInBytes, encryptedKey, 0, encryptedKeyLength);

            try
            {
                // Only a CryptographicException from the cipher is wrapped; other exception types
                // pass through unchanged.
                return EncryptionFactory.CreateSymmetricFromPassword(password, salt).DecryptSequence(encryptedKey);
            }
            catch (CryptographicException e)
            {
                throw new KeyStorageException(KeyStorageErrorCode.KeyEncryptionOperationFailed, "Failed to decrypt the key with the provided password.", e);
            }
        }
    }
}
