using VideoOS.Central.Util.Properties.Annotations;
using VideoOS.Common.Crypto;
using VideoOS.Utilities.Validation;

namespace VideoOS.Event.Server.Security
{
    /// <summary>
    /// Encryption Server class.
    /// Holds encryption key
    /// </summary>
    sealed class EventServerEncryptionSymmetric : ISymmetricEncryption
    {
        /// <summary>
        /// Encryption key
        /// </summary>
        [NotNull]
        private string _key;

        /// <summary>
        /// Gets the key
        /// </summary>
        public byte[] Key
        {
            // The key is decoded again on each read, so callers get a new array each time; an
            // invalid Base64 key fails here and not when the object is constructed.
            get { return System.Convert.FromBase64String(_key); }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="key">Encryption key</param>
        public EventServerEncryptionSymmetric([NotNull] string key)
        {
            // Only null is rejected here; the key's format is not checked when the object is
            // built.
            key.NullCheck();
            _key = key;
        }

        /// <summary>
        /// Encrypt (not supported)
        /// </summary>
        /// <param name="value">String to encrypt</param>
        /// <returns>Result</returns>
        public byte[] Encrypt(string value)
        {
            // Only the Base64 string methods work; all byte-based encrypt and decrypt members
            // throw.
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Encrypt sequence (not supported)
        /// </summary>
        /// <param name="value">Byte array to encrypt</param>
        /// <returns>Result</returns>
        public byte[] EncryptSequence(byte[] value)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Encrypt to BASE64 string
        /// </summary>
        /// <param name="value">String</param>
        /// <returns>Result</returns>
        [NotNull]
        public string EncryptToBase64String([NotNull] string value)
        {
            value.NullCheck();
            // A new encryptor is built from the key text on every call, so no cipher state is
            // shared between calls or threads.
            var encryption = EncryptionFactory.CreateSymmetric(_key);
            return encryption.EncryptToBase64String(value);
        }

        /// <summary>
        /// Decrypt (not supported)
        /// </summary>
        /// <param name="value">Byte array to decrypt</param>
        /// <returns>Result</returns>
        public string Decrypt(byte[] value)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Decrypt sequence (not supported)
        /// </summary>
        /// <param name="value">Byte array to decrypt</param>
        /// <returns>Result</returns>
        public byte[] DecryptSequence(byte[] value)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Decrypt from BASE64 string
        /// </summary>
        /// <param name="value">BASE64 string</param>
        /// <returns>Result</returns>
        [NotNull]
        public string DecryptFromBase64String([NotNull] string value)
        {
            value.NullCheck();
            var encryption = EncryptionFactory.CreateSymmetric(_key);
            return encryption.DecryptFromBase64String(value);
        }
    }
}
