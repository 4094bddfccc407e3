using System;
using System.Diagnostics;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Common.EnvironmentServices.KeyManagement
{
    /// <summary>
    /// Handles the creation or loading of the key and password pair
    /// </summary>
    public class KeyManagementHelper
    {
        private readonly IKeyStorage _keyStorage;
        private readonly bool _useExistingDatabase;
        private readonly ILog _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyManagementHelper" /> class.
        /// </summary>
        /// <param name="keyStorage">Instance to the keystorage service</param>
        /// <param name="useExistingDatabase">Indicates that password has to be read.</param>
        /// <param name="logger">Ingest logger</param>
        /// <remarks>
        /// The keymanagementhelper facade only allow useExistingDatabase when in a restart mode of vendor service where the service is responsible for creating and updating the key database.
        /// If useExistingDatabase is set to false and a new key pair will be created, this will invalidate all previously encrypted data.
        /// To define what useExistingDatabase is set to different vendors have to refer to the documentation.
        /// </remarks>
        public KeyManagementHelper(IKeyStorage keyStorage, bool useExistingDatabase, ILog logger)
        {
            _keyStorage = keyStorage;
            _useExistingDatabase = useExistingDatabase;
            _logger = logger;
        }

        /// <summary>
        /// Ensures that there will be a specified password saved in the host machine regardless of presence of an existing key.
        /// In case there will be both key and password present - the password will be checked for a validity.
        /// </summary>
        /// <param name="password">Password to save.</param>
        /// <param name="accountName">Service account name. Those who will be able to set both key and password file to read-only.</param>
        /// <exception cref="KeyStorageException">If something went wrong (invalid password, wrong permissions, etc).</exception>
        public void EnsureSystemPassword(string password, string accountName)
        {
            try
            {
                // The password is resolved against any existing key before saving, so a stored
                // password that still works wins over the supplied one.
                _keyStorage.SavePassword(GetPassword(password), accountName);
            }
            catch (KeyStorageException e)
            {
                _logger.LogError(FormattableString.Invariant($"EnsureSystemPassword failed. KeyStorage error code = {e.ErrorType}, exception was {e}"), TraceEventType.Error);
                throw;
            }
        }

        /// <summary>
        /// Will generate both a key and a password returning the key unencrypted as well as the encrypted key.
        /// </summary>
        /// <exception cref="KeyStorageException">If something went wrong during key/password persist process.</exception>
        /// <returns></returns>
        public (string unencryptedKey, string encryptedKey) ObtainMasterKeys()
        {
            byte[] encryptedKey;
            byte[] randomKey;
            try
            {
                // The stored key is reused only when both the caller asked for the existing
                // database and a key row is present; otherwise a fresh key is generated, which
                // makes earlier encrypted data unreadable.
                if (_useExistingDatabase && _keyStorage.HasKey())
                {
                    encryptedKey = _keyStorage.GetKey();
                    randomKey = _keyStorage.GetUnencryptedKey();
                }
                else
                {
                    // EncryptKey reads the saved password, so EnsureSystemPassword must have run
                    // first or this throws a KeyStorageException.
                    randomKey = _keyStorage.GenerateKey();
                    encryptedKey = _keyStorage.EncryptKey(randomKey);
                }
            }
            catch (KeyStorageException e)
            {
                // The message names EnsureSystemPassword even though this is ObtainMasterKeys, so
                // search logs by error code too.
                _logger.LogError(FormattableString.Invariant($"EnsureSystemPassword failed. KeyStorage error code = {e.ErrorType}, exception was {e}"), TraceEventType.Error);
                throw;
            }

            // Both keys go back as Base64; a 32-byte AES key becomes a 44-character string.
            string unencryptedKey = System.Convert.ToBase64String(randomKey);
            string encrypted = System.Convert.ToBase64String(encryptedKey);
            return (unencryptedKey, encrypted);
        }

        private string GetPassword(string password)
        {
            // Without an existing database any supplied password is accepted, since a new key will
            // be encrypted with it.
            if (!_useExistingDatabase)
            {
                return password;
            }

            if (!_keyStorage.HasKey())
            {
                return password;
            }

            byte[] encryptedKey = _keyStorage.GetKey();

            // A saved password that still decrypts the key is kept, so a stale supplied password
            // cannot replace a working one.
            if (_keyStorage.HasPassword())
            {
                string existingPassword = _keyStorage.LoadPassword();

                if (_keyStorage.CanDecrypt(existingPassword, encryptedKey))
                {
                    return existingPassword;
                }
            }

            // Reached when no saved password works; the supplied one must decrypt the current key
            // or saving it would lock the key out.
            if (!_keyStorage.CanDecrypt(password, encryptedKey))
            {
                throw new KeyStorageException(KeyStorageErrorCode.KeyEncryptionOperationFailed, "Password is invalid");
            }

            return password;
        }
    }
}
