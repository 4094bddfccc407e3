/*
 * Wraps a process-wide symmetric cipher built from the key in IKeyStorage. It turns strings into
 * Base64 ciphertext and back.
 */
using System;
using VideoOS.Central.Util.Properties.Annotations;
using VideoOS.Event.Server.UserValidation;
using VideoOS.Utilities.Cryptography;
using VideoOS.Utilities.Database.KeyManagement;
using VideoOS.Utilities.Validation;
using VideoOS.Utilities.Threading;
using VideoOS.Common.Crypto;

namespace VideoOS.Event.Server.Security
{
    internal sealed class EncryptionService : IEncryptionService
    {
        /// <summary>
        /// Shared by all instances. The first constructor to run builds it, and later instances
        /// reuse it whatever key storage they are given.
        /// </summary>
        private static ISymmetricEncryption _symmetricEncryption = null;
        private static readonly object _encryptionLocker = new object();

        public EncryptionService([NotNull] IKeyStorage keyStorage)
        {
            keyStorage.NullCheck(nameof(keyStorage));

            // Initialize symmetric encryption
            if (_symmetricEncryption == null)
            {
                // Checking again inside the lock means concurrent first constructions build the
                // cipher only once.
                lock (_encryptionLocker)
                {
                    if (_symmetricEncryption == null)
                    {
                        // The raw key bytes are handed to the cipher as a Base64 string.
                        string key = Convert.ToBase64String(keyStorage.GetUnencryptedKey());
                        _symmetricEncryption = new EventServerEncryptionSymmetric(key);
                    }
                }
            }
        }

        [NotNull]
        public string Encrypt([NotNull] string unencryptedValue)
        {
            // The ciphertext is a Base64 string, and Decrypt expects that same form back.
            unencryptedValue.NullCheck(nameof(unencryptedValue));

            //vstge_code_allow_encryption
            string result = _symmetricEncryption.EncryptToBase64String(unencryptedValue);
            return result;
        }

        [NotNull]
        public string Decrypt([NotNull] string encryptedValue)
        {
            encryptedValue.NullCheck(nameof(encryptedValue));

            //vstge_code_allow_encryption
            string result = _symmetricEncryption.DecryptFromBase64String(encryptedValue);
            return result;
        }
    }

}
