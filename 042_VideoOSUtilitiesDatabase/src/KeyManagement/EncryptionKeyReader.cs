/*
 * Reads the password-protected key from the database and checks it against the stored password.
 * The encrypted key comes from the database key reader and the password comes from the password
 * provider. EncryptionProvider.DecryptKey is the only test of whether they match: a
 * KeyStorageException from it means the password is wrong. GetKeyManagementState combines these
 * checks into one state, and VerifyAndSavePassword stores a password only after it decrypts an
 * existing key. The protected members are the shared state that the updater and creator subclasses
 * build on.
 */
using System;

using Microsoft.Extensions.Logging;

using VideoOS.Utilities.Database.KeyManagement.Encryption;
using VideoOS.Utilities.Database.KeyManagement.KeyProvider;
using VideoOS.Utilities.Database.KeyManagement.PasswordProvider;

namespace VideoOS.Utilities.Database.KeyManagement
{
    internal class EncryptionKeyReader : IEncryptionKeyReader
    {
        protected readonly IPasswordProvider PasswordProvider;
        protected readonly IEncryptionProvider EncryptionProvider;
        private readonly IDatabaseKeyReader _databaseKeyReader;
        protected readonly ILogger Logger;
        public EncryptionKeyReader(IPasswordProvider passwordProvider,
            IEncryptionProvider encryptionProvider,
            IDatabaseKeyReader databaseKeyReader,
            ILogger logger)
        {
            PasswordProvider = passwordProvider ?? throw new ArgumentNullException(nameof(passwordProvider));
            EncryptionProvider = encryptionProvider ?? throw new ArgumentNullException(nameof(encryptionProvider));
            _databaseKeyReader = databaseKeyReader ?? throw new ArgumentNullException(nameof(databaseKeyReader));
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Throws KeyIsMissingFromDatabaseOnRead when no key row exists, and a decryption
        /// KeyStorageException when the password does not match.
        /// </summary>
        public byte[] GetUnencryptedKey(string password)
        {
            byte[] encrypted = _databaseKeyReader.ReadKey();

            return EncryptionProvider.DecryptKey(password, encrypted);
        }

        /// <summary>
        /// Uses the stored password, so it fails with the password provider's KeyStorageException
        /// when the file is missing, unreadable or cannot be unprotected.
        /// </summary>
        public byte[] GetUnencryptedKey()
        {
            var password = PasswordProvider.ReadPassword();

            return GetUnencryptedKey(password);
        }

        public KeyManagementState GetKeyManagementState()
        {
            Logger.LogInformation("Key management: Getting state.");
            var state = DoGetKeyManagementState();
            Logger.LogInformation("Key management: state {KeyManagementState}", state);

            return state;
        }

        /// <summary>
        /// A missing key is reported as an exception, not as false. So false means the key exists
        /// but this password cannot decrypt it.
        /// </summary>
        public bool VerifyPassword(string password)
        {
            if (!HasKey())
            {
                throw new KeyStorageException(KeyStorageErrorCode.KeyIsMissingFromDatabaseOnRead, "Failed to fetch key.");
            }

            return CanDecrypt(password, GetKey());
        }

        /// <summary>
        /// When no key exists yet, the password is saved without any check, since there is nothing
        /// to decrypt. When a key does exist, it is read twice, once by HasKey and once by GetKey.
        /// </summary>
        public void VerifyAndSavePassword(string password, string accountName)
        {
            if (HasKey() && !CanDecrypt(password, GetKey()))
            {
                Logger.LogError("Key management: Failed to set password. Password is invalid.");

                throw new KeyStorageException(KeyStorageErrorCode.KeyEncryptionOperationFailed, "Failed to set password. Password is invalid.");
            }

            using (var writingSession = PasswordProvider.StartWritingSession(accountName))
            {
                writingSession.Write(password);

                Logger.LogInformation("Key management: Successfully entered system configuration password.");
            }
        }

        public byte[] GetKey()
        {
            return _databaseKeyReader.ReadKey();
        }

        protected bool HasKey()
        {
            return _databaseKeyReader.HasKey();
        }
        /// <summary>
        /// Is it possible to decrypt a database key using a specified password
        /// </summary>
        /// <param name="password">A password that might be a database password</param>
        /// <param name="key">A key to decrypt</param>
        /// <returns></returns>
        protected bool CanDecrypt(string password, byte[] key)
        {
            return CanDecryptBytePassword(password, key);
        }

        private bool HasPassword()
        {
            return PasswordProvider.HasPassword();
        }

        private string LoadPassword()
        {
            return PasswordProvider.ReadPassword();
        }

        /// <summary>
        /// Only KeyStorageException counts as a mismatch, and EncryptionProvider wraps
        /// cryptographic and argument errors in it. Any other exception propagates to the caller.
        /// </summary>
        private bool CanDecryptBytePassword(string password, byte[] encryptedKey)
        {
            try
            {
                EncryptionProvider.DecryptKey(password, encryptedKey);
                return true;
            }
            catch (KeyStorageException)
            {
                return false;
            }
        }

        /// <summary>
        /// The checks run in a fixed order and stop at the first failure. A missing key row gives
        /// KeyMissing whatever the password file holds. A key without a stored password, or a
        /// password that cannot decrypt the key, gives PasswordInconsistent. Otherwise the result
        /// is PasswordConsistent.
        /// </summary>
        private KeyManagementState DoGetKeyManagementState()
        {
            try
            {
                if (!HasKey())
                {
                    return KeyManagementState.KeyMissing;
                }

                if (!HasPassword())
                {
                    return KeyManagementState.PasswordInconsistent;
                }

                var dbKey = GetKey();
                var password = LoadPassword();

                if (!CanDecrypt(password, dbKey))
                {
                    return KeyManagementState.PasswordInconsistent;
                }
            }
            catch (KeyStorageException ex) when (ex.InnerException is UnauthorizedAccessException)
            {
                // Example: FilePasswordProvider.HasPassword reports an UnauthorizedAccessException
                // as UnknownError and ReadPassword reports it as AccessDeniedToPasswordFile, both
                // with that inner exception, so both arrive here. Both catch blocks rethrow, so no
                // state is returned after a storage error.
                Logger.LogError("{Method} failed. Access to the file holding the system configuration password is denied.", nameof(GetKeyManagementState));

                throw;
            }
            catch (KeyStorageException ex)
            {
                Logger.LogError("{Method} failed. KeyStorage error code = {Code}, exception was {Exception}", nameof(GetKeyManagementState), ex.ErrorType, ex);

                throw;
            }

            return KeyManagementState.PasswordConsistent;
        }

    }
}
