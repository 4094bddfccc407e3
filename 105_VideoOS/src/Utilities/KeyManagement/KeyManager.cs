using System;
using VideoOS.Diagnostics.Logging;
using VideoOS.Utilities.KeyManagement.Encryption;
using VideoOS.Utilities.KeyManagement.KeyProvider;
using VideoOS.Utilities.KeyManagement.PasswordProvider;

namespace VideoOS.Utilities.KeyManagement
{
    /// <summary>
    /// Ties together three collaborators: the password lives with the password provider (a file),
    /// the salted encrypted key with the key provider (the database), and the encryption provider
    /// decides whether the two match.
    /// </summary>
    class KeyManager : IKeyManager
    {
        private readonly IPasswordProvider _passwordProvider;
        private readonly IEncryptionProvider _encryptionProvider;
        private readonly IKeyProvider _keyProvider;
        private readonly ILog _logger;

        public KeyManager(IPasswordProvider passwordProvider, IEncryptionProvider encryptionProvider, IKeyProvider keyProvider, ILog logger)
        {
            _passwordProvider = passwordProvider ?? throw new ArgumentNullException(nameof(passwordProvider));
            _encryptionProvider = encryptionProvider ?? throw new ArgumentNullException(nameof(encryptionProvider));
            _keyProvider = keyProvider ?? throw new ArgumentNullException(nameof(keyProvider));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Throws KeyStorageException from the encryption provider when the stored password cannot
        /// decrypt the stored key.
        /// </summary>
        public byte[] GetUnencryptedKey()
        {
            var password = _passwordProvider.ReadPassword();
            var saltedEncryptedKey = _keyProvider.ReadKey();
            var key = _encryptionProvider.DecryptKey(password, saltedEncryptedKey);

            return key;
        }

        /// <summary>
        /// Verifies the password against the pre-existing key and persists the password if it is valid.
        /// </summary>
        /// <param name="password">The password to verify and save.</param>
        /// <param name="accountName">accountName will be used as FileSecurity in the file with the password</param>
        /// <exception cref="KeyStorageException">KeyEncryptionOperationFailed: The password could not decrypt the key.</exception>
        public void VerifyAndSavePassword(string password, string accountName)
        {
            // With no key stored yet any password is accepted, because there is nothing to check
            // it against.
            if (HasKey() && !CanDecrypt(password, GetKey()))
            {
                _logger.LogError("Key management: Failed to set password. Password is invalid.");
                throw new KeyStorageException(KeyStorageErrorCode.KeyEncryptionOperationFailed, "Failed to set password. Password is invalid.");
            }

            // The password is written only after the check above passes, so a rejected password
            // never replaces the stored one.
            using (var writer = _passwordProvider.StartWritingSession(accountName))
            {
                writer.Write(password);
                _logger.LogInfo("Key management: Successfully entered system configuration password.");
            }
        }

        /// <summary>
        /// Re-encrypts the existing key with the new password and persists both.
        /// </summary>
        /// <param name="newPassword">The new password to save.</param>
        /// <param name="accountName">accountName will be used as FileSecurity in the file with the password</param>
        /// <exception cref="KeyStorageException">KeyEncryptionOperationFailed: The key could not be decrypted or encrypted.</exception>
        public void ChangePassword(string newPassword, string accountName)
        {
            // The key is decrypted with the password already on file, so a wrong file password
            // makes this throw before anything is written.
            _logger.LogDebug("Key management: Read old password.");
            var oldPassword = _passwordProvider.ReadPassword();
            
            _logger.LogDebug("Key management: Read existing encryption key.");
            var saltedEncryptedKey = _keyProvider.ReadKey();
            
            _logger.LogDebug("Key management: Decrypt key.");
            var key = _encryptionProvider.DecryptKey(oldPassword, saltedEncryptedKey);
            
            _logger.LogDebug("Key management: Encrypt key with new password.");
            // A fresh salt is generated here, so the stored bytes change even if the new password
            // equals the old one.
            var newSaltedEncryptedKey = _encryptionProvider.EncryptKey(newPassword, key);
            
            _logger.LogDebug("Key management: Save new password and key.");
            PersistPasswordAndKey(newPassword, newSaltedEncryptedKey, accountName);
        }

        /// <summary>
        /// These private wrappers only forward to the providers; the public methods depend on them
        /// so that each one decides how to handle a missing key or password.
        /// </summary>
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

        /// <summary>
        /// Gets the key.
        /// </summary>
        public byte[] GetKey()
        {
            return _keyProvider.ReadKey();
        }

        /// <summary>
        /// Determines whether the specified password can decrypt the specified key.
        /// </summary>
        private bool CanDecrypt(string password, byte[] key)
        {
            return CanDecryptBytePassword(password, key);
        }

        /// <returns>A cryptographically secure key</returns>
        private byte[] GenerateKey()
        {
            return _encryptionProvider.GenerateKey();
        }

        /// <summary>
        /// Only KeyStorageException counts as a mismatch; any other exception reaches the caller.
        /// </summary>
        private bool CanDecryptBytePassword(string password, byte[] encryptedKey)
        {
            try
            {
                _encryptionProvider.DecryptKey(password, encryptedKey);
                return true;
            }
            catch (KeyStorageException)
            {
                return false;
            }
        }

        /// <summary>
        /// The key is written to the database before the password is written to the file. If the
        /// file write fails, the database holds a key that the old password can no longer decrypt,
        /// and the state becomes PasswordInconsistent.
        /// </summary>
        private void PersistPasswordAndKey(string password, byte[] encryptedKey, string accountName)
        {
            using (var writer = _passwordProvider.StartWritingSession(accountName))
            {
                _keyProvider.UpdateKey(encryptedKey);
                _logger.LogInfo("Key management: Master key successfully saved in the DB.");
                
                writer.Write(password);
                _logger.LogInfo("Key management: Password successfully saved to file");
            }
        }

        /// <summary>
        /// Determine the state in which the KeyManager is in.
        /// Uses the current password, key and their match as the determining factors for the state of the system.
        /// </summary>
        /// <returns>The current KeyManagmenetState (Missing key, missing password, consistent or inconsistent)</returns>
        /// <remarks>Similar implementation as seen in:<see cref="VerifyAndSavePassword"/></remarks>
        public KeyManagementState GetKeyManagementState()
        {
            _logger.LogInfo("Key management: Getting state.");

            // A missing key is checked before the password, so a system with neither reports
            // KeyMissing.
            try
            {
                if (!HasKey())
                {
                    return KeyManagementState.KeyMissing;
                }

                // A missing password file reports the same state as a wrong password, since both
                // mean the stored key cannot be decrypted.
                if (!HasPassword())
                {
                    return KeyManagementState.PasswordInconsistent;
                }

                var key = GetKey();
                var password = LoadPassword();
                if (!CanDecrypt(password, key))
                {
                    return KeyManagementState.PasswordInconsistent;
                }
            }
            catch (KeyStorageException e) when (e.InnerException is UnauthorizedAccessException)
            {
                _logger.LogError("GetKeyManagementState failed. Access to the file holding the system configuration password is denied.");
                throw;
            }
            catch (KeyStorageException e)
            {
                _logger.LogError($"{nameof(GetKeyManagementState)} failed. KeyStorage error code = {e.ErrorType}, exception was {e}");
                throw;
            }

            return KeyManagementState.PasswordConsistent;
        }

        /// <summary>
        /// Inserts a new password and key into the KeyManagement system.
        /// Should only be used in scenario when there is no key in the DB.
        /// </summary>
        /// <param name="newPassword">The password to encrypt the new key with</param>
        /// <param name="accountName">accountName will be used as FileSecurity in the file with the password</param>
        public void InsertPasswordAndKey(string newPassword, string accountName)
        {
            _logger.LogInfo("Key management: Persisting password and key.");
            // Always makes a new key, and InsertKey adds it to the database instead of updating
            // it, so this must only be called when HasKey is false.
            var key = GenerateKey();

            var saltedEncryptedKey = _encryptionProvider.EncryptKey(newPassword, key);
            using (var writer = _passwordProvider.StartWritingSession(accountName))
            {
                // Update the key in the Database
                _keyProvider.InsertKey(saltedEncryptedKey);
                _logger.LogInfo("Key management: Master key successfully saved in the DB.");

                writer.Write(newPassword);
                _logger.LogInfo("Key management: Password successfully saved to file");
            }
        }

        /// <summary>
        /// Verifies if the current system password is valid.
        /// </summary>
        /// <returns>Returns true if the password is valid; otherwise false.</returns>
        /// <exception cref="KeyStorageException">KeyIsMissingFromDatabaseOnRead: When attempt to fetch the key of the database fails.</exception>
        public bool VerifyPassword(string password)
        {
            // Unlike VerifyAndSavePassword, a missing key is treated as an error here, not as a
            // match.
            if (!HasKey())
            {
                throw new KeyStorageException(KeyStorageErrorCode.KeyIsMissingFromDatabaseOnRead, "Failed to fetch key.");
            }
            
            var key = GetKey();

            var isValid = CanDecrypt(password, key);

            return isValid;
        }
    }

}
