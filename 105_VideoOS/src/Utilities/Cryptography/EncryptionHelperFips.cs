using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace VideoOS.Utilities.Cryptography
{
    /// <summary>
    /// The FIPS-approved algorithms that <see cref="EncryptionHelperFips"/> offers.
    /// </summary>
    public enum FipsAlgorithm
    {
        Aes256
    }

    /// <summary>
    /// Encrypts and decrypts with a FIPS-approved algorithm and a fixed key and initialization
    /// vector, so that the same input always gives the same result.
    /// </summary>
    public sealed class EncryptionHelperFips
    {
        private readonly byte[] _key;
        private readonly byte[] _iv;

        /// <param name="algorithm">The algorithm.</param>
        /// <param name="keyBase64">The key, base64 encoded (32 bytes for Aes256).</param>
        /// <param name="ivBase64">The initialization vector, base64 encoded (16 bytes).</param>
        public EncryptionHelperFips(FipsAlgorithm algorithm, string keyBase64, string ivBase64)
        {
            if (algorithm != FipsAlgorithm.Aes256)
            {
                throw new ArgumentOutOfRangeException(nameof(algorithm));
            }
            _key = Convert.FromBase64String(keyBase64);
            _iv = Convert.FromBase64String(ivBase64);
        }

        public string EncryptDataToBase64String(string data)
        {
            return Convert.ToBase64String(Transform(Encoding.Unicode.GetBytes(data), true));
        }

        public string DecryptDataFromBase64String(string encryptedBase64)
        {
            return Encoding.Unicode.GetString(Transform(Convert.FromBase64String(encryptedBase64), false));
        }

        private byte[] Transform(byte[] data, bool encrypt)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                using (ICryptoTransform transform = encrypt ? aes.CreateEncryptor(_key, _iv) : aes.CreateDecryptor(_key, _iv))
                using (MemoryStream output = new MemoryStream())
                {
                    using (CryptoStream stream = new CryptoStream(output, transform, CryptoStreamMode.Write))
                    {
                        stream.Write(data, 0, data.Length);
                    }
                    return output.ToArray();
                }
            }
        }
    }
}
