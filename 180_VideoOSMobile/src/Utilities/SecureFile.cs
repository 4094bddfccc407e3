/*
 * Encrypts and decrypts whole files with AES-256 in CBC mode and streams the plaintext through
 * callbacks supplied by the caller. Write draws a fresh random 16-byte IV, stores it unencrypted
 * as the first bytes of the file and encrypts everything the callback writes after it; Read takes
 * those first 16 bytes back as the IV and decrypts the rest. Both sides turn the caller's key
 * bytes into the same 32-byte key, so a file can only be read with the key bytes it was written
 * with.
 */
using RandomGenerator = VideoOS.Mobile.Windows.Encryption.RandomGenerator;
using System;
using System.IO;
using System.Security.Cryptography;
using VideoOS.Mobile.Portable.Encryption;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.Utilities
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    /// <summary>
    /// This class is used to encypt/decrypt your files with AES using
    /// the given encryption key
    /// </summary>
    public static class SecureFile
    {
        private const int AesKeySize = 32;
        private const int AesIvSize = 16;

        public static void Read(string fileName, byte[] encryptionKey, Action<Stream> reader)
        {
            var key = GetAesKey(encryptionKey);

            using (var fileStream = new FileStream(fileName, FileMode.Open))
            {
                var iv = new byte[AesIvSize];
                fileStream.Read(iv, 0, AesIvSize);
                using (var aes = GetCryptoProvider(iv, key))
                using (var decryptor = aes.CreateDecryptor())
                using (var cryptoStream = new CryptoStream(fileStream, decryptor, CryptoStreamMode.Read))
                {
                    reader(cryptoStream);
                }

                fileStream.Close();
            }
        }

        public static void WriteBytes(string fileName, FileMode mode, byte[] encryptionKey, byte[] buffer)
        {
            Write(fileName, mode, encryptionKey, (cryptoStream) =>
            {
                cryptoStream.Write(buffer, 0, buffer.Length);
            });
        }

        public static void Write(string fileName, FileMode mode, byte[] encryptionKey, Action<Stream> writer)
        {
            var iv = GetAesIv();
            var key = GetAesKey(encryptionKey);
            // Set only once the file is open, so the cleanup below never deletes a file this call
            // failed to open, such as an existing one rejected by FileMode.CreateNew.
            var opened = false;

            try
            {
                using (var fileStream = new FileStream(fileName, mode))
                {
                    opened = true;
                    fileStream.Write(iv, 0, iv.Length);
                    using (var aes = GetCryptoProvider(iv, key))
                    using (var encryptor = aes.CreateEncryptor())
                    using (var cryptoStream = new CryptoStream(fileStream, encryptor, CryptoStreamMode.Write))
                    {
                        // Disposing the crypto stream at the end of this block writes the final
                        // padded block into fileStream; it has to happen while the file is still
                        // open, or the last bytes never reach it.
                        writer(cryptoStream);
                    }

                    fileStream.Close();
                }
            }
            catch (Exception)
            {
                // On any failure after the file was opened it is deleted, whatever the mode, and the original
                // exception is rethrown; a failed delete is only logged.
                try
                {
                    if (opened && File.Exists(fileName))
                    {
                        File.Delete(fileName);
                    }
                }
                catch (Exception deleteException)
                {
                    Log.Exception(deleteException);
                }

                throw;
            }
        }

        private static byte[] GetAesIv()
        {
            var iv = new byte[AesIvSize];
            var rng = new RandomGenerator();
            rng.GetBytes(iv);
            return iv;
        }

        /// <summary>
        /// Fits the caller's key into exactly 32 bytes: a shorter key is zero-filled at the end,
        /// e.g. a 16-byte key becomes those 16 bytes followed by 16 zeros, and a key longer than 32
        /// bytes makes Array.Copy throw.
        /// </summary>
        private static byte[] GetAesKey(byte[] encryptionKey)
        {
            var key = new byte[AesKeySize];
            Array.Copy(encryptionKey, key, encryptionKey.Length);
            if (encryptionKey.Length < AesKeySize)
            {
                Array.Clear(key, encryptionKey.Length, AesKeySize - encryptionKey.Length);
            }

            return key;
        }

        private static AesCryptoServiceProvider GetCryptoProvider(byte[] iv, byte[] key)
        {
            var aes = new AesCryptoServiceProvider();
            // ISO10126 padding fills the last block with random bytes whose final byte gives the
            // pad length, so Read must use the same padding mode to strip it.
            aes.Padding = PaddingMode.ISO10126;
            aes.Mode = CipherMode.CBC;
            aes.KeySize = AesKeySize * 8;
            aes.IV = iv;
            aes.Key = key;
            return aes;
        }
    }
}
