/*
 * Encrypts and decrypts byte arrays with AES in CBC mode with PKCS7 padding, using one key and IV
 * fixed at construction. Each Encrypt or Decrypt call gets a fresh provider from GetCryptoProvider
 * and writes the whole input through a CryptoStream into a MemoryStream. It then returns that
 * stream's bytes, so no cipher state carries over between calls.
 */
using System.IO;
using System.Security.Cryptography;
using VideoOS.Mobile.Portable.Encryption;

namespace VideoOS.Mobile.Windows.Encryption
{
    public class AesCrypter : IAesCrypter
    {
        private readonly int _keyLen;
        private readonly byte[] _key;
        private readonly int _ivLen;
        private readonly byte[] _iv;

        /// <summary>
        /// Keeps references to the caller's arrays rather than copies. The provider accepts only
        /// keys of 16, 24 or 32 bytes and an IV of 16 bytes.
        /// </summary>
        public AesCrypter(byte[] key, byte[] iv)
        {
            _key = key;
            _keyLen = _key.Length;
            _iv = iv;
            _ivLen = _iv.Length;
        }

        public byte[] Encrypt(byte[] input)
        {
            // As PKCS5 because https://msdn.microsoft.com/en-us/library/system.security.cryptography.aescryptoserviceprovider.padding(v=vs.110).aspx
            byte[] outputBuffer;
            using (var aes = GetCryptoProvider())
            {
                var ms = new MemoryStream();
                var encryptor = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write);
                encryptor.Write(input, 0, input.Length);
                // FlushFinalBlock adds the padding, so output rounds up to the next 16-byte
                // multiple, with a whole block added when already aligned: 20 bytes give 32, and
                // 16 bytes also give 32.
                encryptor.FlushFinalBlock();

                // Read results
                outputBuffer = ms.ToArray();

                encryptor.Close();
                ms.Close();
                aes.Dispose();
            }
            return outputBuffer;
        }

        public byte[] Decrypt(byte[] input)
        {
            // As PKCS5 because https://msdn.microsoft.com/en-us/library/system.security.cryptography.aescryptoserviceprovider.padding(v=vs.110).aspx
            byte[] outputBuffer;
            using (var aes = GetCryptoProvider())
            {
                var ms = new MemoryStream();
                var decryptor = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Write);
                decryptor.Write(input, 0, input.Length);
                // Here the padding is checked and removed, so a wrong key or IV, or truncated
                // input, usually ends in a CryptographicException.
                decryptor.FlushFinalBlock();

                // Read results
                outputBuffer = ms.ToArray();

                decryptor.Close();
                ms.Close();
            }
            return outputBuffer;
        }

        private AesCryptoServiceProvider GetCryptoProvider()
        {
            var aes = new AesCryptoServiceProvider();
            aes.Padding = PaddingMode.PKCS7;
            aes.Mode = CipherMode.CBC;
            // A 32-byte key gives 256 bits.
            aes.KeySize = 8 * _keyLen;
            aes.IV = _iv;
            aes.Key = _key;
            return aes;
        }
    }
}
