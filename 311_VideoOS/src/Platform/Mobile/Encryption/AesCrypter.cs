/*
 * Encrypts and decrypts whole byte arrays with AES in CBC mode with PKCS7 padding, using the key
 * and IV given at construction. Each call builds a fresh provider from those stored values and
 * writes the input through a CryptoStream into a MemoryStream. It then returns the buffered bytes,
 * so no cipher state carries over between calls.
 */
using System.IO;
using System.Security.Cryptography;

namespace VideoOS.Platform.Mobile.Encryption
{
    public class AesCrypter
    {
        private readonly int _keyLen;
        private readonly byte[] _key;
        private readonly byte[] _iv;

        public AesCrypter(byte[] key, byte[] iv)
        {
            _key = key;
            // The key length in bytes is kept once and turned into bits for KeySize, so a 32-byte
            // key gives 256.
            _keyLen = _key.Length;
            _iv = iv;
        }

        public byte[] Encrypt(byte[] input)
        {
            using (AesCryptoServiceProvider cryptoProvider = GetCryptoProvider())
            {
                var outStream = new MemoryStream();
                var cryptoStream = new CryptoStream(outStream, cryptoProvider.CreateEncryptor(),
                                                    CryptoStreamMode.Write);

                cryptoStream.Write(input, 0, input.Length);
                // FlushFinalBlock pads and writes the last block; without it, the trailing partial
                // block would be missing from outStream.
                cryptoStream.FlushFinalBlock();

                byte[] output = outStream.ToArray();

                cryptoStream.Close();
                outStream.Close();
                cryptoProvider.Dispose();

                return output;
            }
        }

        public byte[] Decrypt(byte[] input)
        {
            using (AesCryptoServiceProvider cryptoProvider = GetCryptoProvider())
            {
                var outStream = new MemoryStream();
                var cryptoStream = new CryptoStream(outStream, cryptoProvider.CreateDecryptor(), CryptoStreamMode.Write);

                cryptoStream.Write(input, 0, input.Length);
                // On decrypt, FlushFinalBlock checks and removes the PKCS7 padding, so padding
                // that does not match throws here rather than returning bytes.
                cryptoStream.FlushFinalBlock();

                byte[] output = outStream.ToArray();
                cryptoStream.Close();
                outStream.Close();

                return output;
            }
        }

        private AesCryptoServiceProvider GetCryptoProvider()
        {
            // Every call gets a new provider built from the same key and IV, and the calling
            // method owns and disposes it.
            return new AesCryptoServiceProvider
                       {
                           Padding = PaddingMode.PKCS7,
                           Mode = CipherMode.CBC,
                           KeySize = (8 * _keyLen),
                           IV = _iv,
                           Key = _key
                       };
        }
    }
}
