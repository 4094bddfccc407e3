/*
 * Wraps a Base64 key string as an ISymmetricEncryption that only supports Base64 string encryption
 * and decryption; the byte-based members throw NotSupportedException.
 */
using System;
using VideoOS.Utilities.Cryptography;
using VideoOS.Common.Crypto;

namespace VideoOS.Common.Integration
{
    public sealed class CorporateEncryptionSymmetric : ISymmetricEncryption
    {
        private string _key;
        
        public CorporateEncryptionSymmetric(string key)
        {
            _key = key;
        }

        /// <summary>
        /// Decodes the key on every read and returns a new array each time; a key that is not valid
        /// Base64 throws FormatException here.
        /// </summary>
        public byte[] Key => Convert.FromBase64String(_key);

        public string Decrypt(byte[] value)
        {
            throw new NotSupportedException();
        }

        public string DecryptFromBase64String(string value)
        {
            // Null or empty input is returned unchanged; otherwise a new symmetric instance is
            // created from the key on each call.
            return string.IsNullOrEmpty(value) ? value : EncryptionFactory.CreateSymmetric(_key).DecryptFromBase64String(value);
        }

        public byte[] DecryptSequence(byte[] value)
        {
            throw new NotSupportedException();
        }

        public byte[] Encrypt(string value)
        {
            throw new NotSupportedException();
        }

        public byte[] EncryptSequence(byte[] value)
        {
            throw new NotSupportedException();
        }

        public string EncryptToBase64String(string value)
        {
            return string.IsNullOrEmpty(value) ? value : EncryptionFactory.CreateSymmetric(_key).EncryptToBase64String(value);
        }
    }
}
