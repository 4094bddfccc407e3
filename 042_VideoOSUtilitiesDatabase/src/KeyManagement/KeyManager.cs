/*
 * Keeps an encryption key stored only in encrypted form, locked by a password: the key provider
 * holds the encrypted key, the password provider holds the password, and the encryption provider
 * converts between them. Operations that need the plain key read the encrypted key and decrypt it
 * with a supplied or stored password. A password is judged valid only by whether decrypting the
 * stored key with it throws a KeyStorageException. Creating a key and changing the password both
 * write the key first and then the password, inside one password writing session opened for the
 * given account.
 */
#region

using System;
using VideoOS.Diagnostics.Logging;
using VideoOS.Utilities.Database.KeyManagement.Encryption;
using VideoOS.Utilities.Database.KeyManagement.KeyProvider;
using VideoOS.Utilities.Database.KeyManagement.PasswordProvider;

#endregion

namespace VideoOS.Utilities.Database.KeyManagement
{
    internal class KeyManager : IKeyManager
    {
        private readonly IPasswordProvider _passwordProvider;
        private readonly IEncryptionProvider _encryptionProvider;
        private readonly IKeyProvider _keyProvider;
        private readonly ILog _logger;

        /// <summary>
        /// All four dependencies are required, so a null one fails at construction with
        /// ArgumentNullException rather than later at first use.
        /// </summary>
        public KeyManager(IPasswordProvider passwordProvider, IEncryptionProvider encryptionProvider, IKeyProvider keyProvider, ILog logger)
        {
            _passwordProvider = passwordProvider ?? throw new ArgumentNullException(nameof(passwordProvider));
            _encryptionProvider = encryptionProvider ?? throw new ArgumentNullException(nameof(encryptionProvider));
            _keyProvider = keyProvider ?? throw new ArgumentNullException(nameof(keyProvider));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public byte[] GetUnencryptedKey(string password)
        {
            var encryptedKey = _keyProvider.ReadKey();
            var key = _encryptionProvider.DecryptKey(password, encryptedKey);

            return key;
        }

        /// <summary>
        /// Relies on the stored password matching the stored key, the PasswordConsistent state.
        /// With a mismatched password, whatever the encryption provider does on a failed decrypt
        /// reaches the caller.
        /// </summary>
        public byte[] GetUnencryptedKey()
        {
            return GetUnencryptedKey(_passwordProvider.ReadPassword());
        }

        public void VerifyAndSavePassword(string password, string accountName)
        {
            // When no key exists yet, any password is accepted and saved, since there is nothing
            // to test it against. When a key exists, it must decrypt with the password, or nothing
            // is written.
            if (HasKey() && !CanDecrypt(password, GetKey()))
            {
                _logger.LogError("Key management: Failed to set password. Password is invalid.");
                throw new KeyStorageException(KeyStorageErrorCode.KeyEncryptionOperationFailed,
                    "Failed to set password. Password is invalid.");
            }

            using (var writingSession = _passwordProvider.StartWritingSession(accountName))
            {
                writingSession.Write(password);
                _logger.LogInfo("Key management: Successfully entered system configuration password.");
            }
        }

        /// <summary>
        /// The old password is read from the password store, not taken from the caller. So if the
        /// stored password no longer opens the key, the decrypt step throws before anything is
        /// written.
        /// </summary>
        public void ChangePassword(string newPassword, string accountName)
        {
            _logger.LogDebug("Key management: Read old password.");
            var oldPassword = _passwordProvider.ReadPassword();

            _logger.LogDebug("Key management: Read existing encryption key.");
            var encryptedKey = _keyProvider.ReadKey();

            _logger.LogDebug("Key management: Decrypt key.");
            var decryptedKey = _encryptionProvider.DecryptKey(oldPassword, encryptedKey);

            _logger.LogDebug("Key management: Encrypt key with new password.");
            var newlyEncryptedKey = _encryptionProvider.EncryptKey(newPassword, decryptedKey);

            _logger.LogDebug("Key management: Save new password and key.");
            PersistPasswordAndKey(newPassword, newlyEncryptedKey, accountName);
        }

        private bool HasKey()
        {
            return _keyProvider.HasKey();
        }

        private bool HasPassword()
        {
            return _passwordProvider.HasPassword();
        }

        private string LoadPassword()
        {
            return _passwordProvider.ReadPassword();
        }

        public byte[] GetKey()
        {
            return _keyProvider.ReadKey();
        }

        private bool CanDecrypt(string password, byte[] key)
        {
            return CanDecryptBytePassword(password, key);
        }

        private byte[] GenerateKey()
        {
            return _encryptionProvider.GenerateKey();
        }

        private bool CanDecryptBytePassword(string password, byte[] encryptedKey)
        {
            try
            {
                // The decrypted bytes are discarded, because only success or failure matters.
                // Exceptions other than KeyStorageException are not caught and still propagate.
                var _ = _encryptionProvider.DecryptKey(password, encryptedKey);

                return true;
            }
            catch (KeyStorageException)
            {
                // We just need to know if this can be done
                return false;
            }
        }

        /// <summary>
        /// The key is updated before the password is written, and the session is disposed once both
        /// steps finish or either one throws.
        /// </summary>
        private void PersistPasswordAndKey(string password, byte[] encryptedKey, string accountName)
        {
            using (var writingSession = _passwordProvider.StartWritingSession(accountName))
            {
                _keyProvider.UpdateKey(encryptedKey);
                _logger.LogInfo("Key management: Master key successfully saved in the DB.");
                writingSession.Write(password);
                _logger.LogInfo("Key management: Password successfully saved to file");
            }
        }

        /// <summary>
        /// The checks run in a fixed order. No key gives KeyMissing, even if a password is stored.
        /// A key without a password gives PasswordInconsistent. A key and password that fail to
        /// decrypt also give PasswordInconsistent. Only a successful decrypt reaches
        /// PasswordConsistent.
        /// </summary>
        public KeyManagementState GetKeyManagementState()
        {
            KeyManagementState state;
            _logger.LogInfo("Key management: Getting state.");
            try
            {
                if (!HasKey())
                {
                    state = KeyManagementState.KeyMissing;
                    return state;
                }
                if (!HasPassword())
                {
                    state = KeyManagementState.PasswordInconsistent;
                    return state;
                }
                var key = GetKey();
                var password = LoadPassword();
                if (!CanDecrypt(password, key))
                {
                    // Indicates the password file was written either by an earlier
                    // installation on the same machine, or it was changed manually.
                    // Either way, we cannot continue installing, since we would risk
                    // rendering any existing database unusable.
                    state = KeyManagementState.PasswordInconsistent;
                    return state;
                }
            }
            catch (KeyStorageException ex) when (ex.InnerException is UnauthorizedAccessException)
            {
                _logger.LogError(
                    $"{nameof(GetKeyManagementState)} failed. Access to the file holding the system configuration password is denied.");
                throw;
            }
            catch (KeyStorageException ex)
            {
                // Other storage errors are logged with their error code and rethrown, not turned
                // into a state.
                _logger.LogError($"{nameof(GetKeyManagementState)} failed. KeyStorage error code = {ex.ErrorType}, exception was {ex}");
                throw;
            }

            state = KeyManagementState.PasswordConsistent;
            return state;
        }
        
        /// <summary>
        /// Always generates a fresh key and stores it with InsertKey rather than UpdateKey. It then
        /// writes the new password in the same session.
        /// </summary>
        public void InsertPasswordAndKey(string newPassword, string accountName)
        {
            _logger.LogInfo("Key management: Persisting password and key.");

            var generatedKey = GenerateKey();
            var encryptedKey = _encryptionProvider.EncryptKey(newPassword, generatedKey);

            using (var writingSession = _passwordProvider.StartWritingSession(accountName))
            {
                _keyProvider.InsertKey(encryptedKey);
                _logger.LogInfo("Key management: Master key successfully saved in the DB.");
                writingSession.Write(newPassword);
                _logger.LogInfo("Key management: Password successfully saved to file");
            }
        }
        
        public bool VerifyPassword(string password)
        {
            // Unlike VerifyAndSavePassword, a missing key here is an error rather than a reason to
            // accept any password.
            if (!HasKey())
            {
                throw new KeyStorageException(KeyStorageErrorCode.KeyIsMissingFromDatabaseOnRead, "Failed to fetch key.");
            }
            
            return CanDecrypt(password, GetKey());
        }
    }
}
