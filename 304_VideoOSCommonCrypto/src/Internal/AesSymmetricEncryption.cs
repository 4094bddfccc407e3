/*
 * Encrypts and decrypts strings and byte arrays with AES-CBC under one key fixed at construction,
 * returning the random IV in front of the cipher text. The string and Base64 methods only convert
 * to or from UTF-8 and Base64, then pass through EncryptSequence or DecryptSequence, which both
 * build their cipher through CreateAes so that mode, padding and key always match.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace VideoOS.Common.Crypto.Internal
{
    /// <summary>
    /// AES-CBC with PKCS7 padding. Each encryption uses a new random IV, which is written in front
    /// of the cipher text; strings are encrypted as UTF-8.
    /// </summary>
    internal sealed class AesSymmetricEncryption : ISymmetricEncryption
    {
        /// <summary>
        /// One AES block; EncryptSequence writes exactly this many IV bytes and DecryptSequence
        /// reads the same number back.
        /// </summary>
        private const int IvSizeInBytes = 16;
        private readonly byte[] _key;

        public AesSymmetricEncryption(byte[] key)
        {
            if (key.Length != 16 && key.Length != 24 && key.Length != 32)
            {
                throw new ArgumentException("An AES key is 16, 24 or 32 bytes long.", nameof(key));
            }
            // Cloned so that later changes to the caller's array cannot alter the key; Key hands
            // out a clone for the same reason.
            _key = (byte[])key.Clone();
        }

        public byte[] Key => (byte[])_key.Clone();

        public byte[] Encrypt(string value)
        {
            if (value == null) { throw new ArgumentNullException(nameof(value)); }
            return EncryptSequence(Encoding.UTF8.GetBytes(value));
        }

        public byte[] EncryptSequence(byte[] value)
        {
            if (value == null) { throw new ArgumentNullException(nameof(value)); }
            using (var aes = CreateAes())
            {
                // A fresh IV on every call makes equal inputs encrypt to different outputs.
                aes.GenerateIV();
                using (var encryptor = aes.CreateEncryptor())
                {
                    byte[] cipher = encryptor.TransformFinalBlock(value, 0, value.Length);
                    // PKCS7 always pads up to the next whole block, so 20 input bytes give 32
                    // cipher bytes and a 48-byte result.
                    byte[] result = new byte[IvSizeInBytes + cipher.Length];
                    Buffer.BlockCopy(aes.IV, 0, result, 0, IvSizeInBytes);
                    Buffer.BlockCopy(cipher, 0, result, IvSizeInBytes, cipher.Length);
                    return result;
                }
            }
        }

        public string EncryptToBase64String(string value)
        {
            return Convert.ToBase64String(Encrypt(value));
        }

        public string Decrypt(byte[] value)
        {
            return Encoding.UTF8.GetString(DecryptSequence(value));
        }

        /// <exception cref="CryptographicException">The data is too short, or was not encrypted with this key.</exception>
        public byte[] DecryptSequence(byte[] value)
        {
            if (value == null) { throw new ArgumentNullException(nameof(value)); }
            // Shorter input cannot be split into an IV and cipher text.
            if (value.Length < IvSizeInBytes)
            {
                throw new CryptographicException("The encrypted data is too short to hold its IV.");
            }
            using (var aes = CreateAes())
            {
                byte[] iv = new byte[IvSizeInBytes];
                Buffer.BlockCopy(value, 0, iv, 0, IvSizeInBytes);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                {
                    // Only the bytes after the IV are decrypted; a wrong key or changed data
                    // usually fails here when the padding is removed.
                    return decryptor.TransformFinalBlock(value, IvSizeInBytes, value.Length - IvSizeInBytes);
                }
            }
        }

        public string DecryptFromBase64String(string value)
        {
            if (value == null) { throw new ArgumentNullException(nameof(value)); }
            return Decrypt(Convert.FromBase64String(value));
        }

        private Aes CreateAes()
        {
            var aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = _key;
            return aes;
        }
    }
}
