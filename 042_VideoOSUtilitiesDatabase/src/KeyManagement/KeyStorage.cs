/*
 * Combines three providers into one key store: a password from the password provider, an encrypted
 * master key held by the key provider, and an encryption provider that turns one into the other.
 * Reads fetch the password and the encrypted key, then decrypt. Writes encrypt under a password
 * and either return the result or persist it. Passwords are written only through a writing session
 * opened on the password provider and closed by a using block. ChangePassword is the one flow that
 * reads, re-encrypts and writes both halves.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using VideoOS.Utilities.Database.KeyManagement.Encryption;
using VideoOS.Utilities.Database.KeyManagement.KeyProvider;
using VideoOS.Utilities.Database.KeyManagement.PasswordProvider;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Utilities.Database.KeyManagement
{
    internal class KeyStorage : IKeyStorage
    {
        private readonly IPasswordProvider _passwordProvider;
        private readonly IEncryptionProvider _encryptionProvider;
        private readonly IKeyProvider _keyProvider;
        private readonly ILog _logger;

        /// <summary>
        /// Each dependency is required, so a null argument fails at construction rather than on the
        /// first key operation.
        /// </summary>
        public KeyStorage(IPasswordProvider passwordProvider, IEncryptionProvider encryptionProvider, IKeyProvider keyProvider, ILog logger)
        {
            _passwordProvider = passwordProvider ?? throw new ArgumentNullException(nameof(passwordProvider));
            _encryptionProvider = encryptionProvider ?? throw new ArgumentNullException(nameof(encryptionProvider));
            _keyProvider = keyProvider ?? throw new ArgumentNullException(nameof(keyProvider));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Returns the plain master key, which only works while the stored password is still the
        /// one the stored key was encrypted with.
        /// </summary>
        public byte[] GetUnencryptedKey()
        {
            string encryptionPassword = _passwordProvider.ReadPassword();
            byte[] encryptedKey = _keyProvider.ReadKey();

            return _encryptionProvider.DecryptKey(encryptionPassword, encryptedKey);
        }

        public void SavePassword(string password, string accountName)
        {
            using (var writingSession = _passwordProvider.StartWritingSession(accountName))
            {
                writingSession.Write(password);
            }
        }

        public void ChangePassword(string newPassword, string accountName)
        {
            string encryptionPassword = _passwordProvider.ReadPassword();
            byte[] encryptedKey = _keyProvider.ReadKey();
            // Decryption uses the password currently on disk, so it has to happen before
            // PersistPasswordAndKey replaces that password.
            byte[] unencryptedKey = _encryptionProvider.DecryptKey(encryptionPassword, encryptedKey);
            byte[] updatedEncryptedKey = _encryptionProvider.EncryptKey(newPassword, unencryptedKey);

            PersistPasswordAndKey(newPassword, updatedEncryptedKey, accountName);
        }

        public bool HasKey()
        {
            return _keyProvider.HasKey();
        }

        public bool HasPassword()
        {
            return _passwordProvider.HasPassword();
        }

        public string LoadPassword()
        {
            return _passwordProvider.ReadPassword();
        }

        /// <summary>
        /// Returns the key as stored, still encrypted; GetUnencryptedKey passes this same value to
        /// DecryptKey.
        /// </summary>
        public byte[] GetKey()
        {
            return _keyProvider.ReadKey();
        }

        public bool CanDecrypt(string password, byte[] key)
        {
            return CanDecryptBytePassword(password, key);
        }

        public byte[] GenerateKey()
        {
            // A new AesCng instance carries a freshly generated random key, and the using
            // declaration disposes it only after Key has been read for the return value.
            using var aesKey = new AesCng();
            return aesKey.Key;
        }

        public byte[] EncryptKey(byte[] key)
        {
            var password = _passwordProvider.ReadPassword();
            return _encryptionProvider.EncryptKey(password, key);
        }

        public byte[] DecryptKey(byte[] encryptedKey)
        {
            var password = _passwordProvider.ReadPassword();
            return _encryptionProvider.DecryptKey(password, encryptedKey);
        }

        /// <summary>
        /// Only KeyStorageException counts as a failed decryption and yields false; any other
        /// exception propagates, and the decrypted bytes are discarded.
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
                // Wrong password
                return false;
            }
        }

        private void PersistPasswordAndKey(string password, byte[] encryptedKey, string accountName)
        {
            // The session is opened before the key changes, so a failure to open it leaves both
            // key and password untouched.
            using (var writingSession = _passwordProvider.StartWritingSession(accountName))
            {
                // Key first, password second: if UpdateKey throws, the new password is never
                // written; if Write throws, the key is already encrypted under the new password.
                _keyProvider.UpdateKey(encryptedKey);

                _logger.LogDebug("Key management: Master key successfully saved in the DB.");

                writingSession.Write(password);

                _logger.LogDebug("Key management: Password successfully persisted to file");
            }
        }
    }
}
