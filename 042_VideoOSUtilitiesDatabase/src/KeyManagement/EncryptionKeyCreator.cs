/*
 * Creates the first encryption key and stores it together with its password. A random key is
 * generated, encrypted under the new password and inserted into the database, and then the
 * password is written through the password provider. Because this class derives from the updater
 * and the reader, the same object can also read the key, verify the password and change it.
 * Creation is refused when a key row already exists, and skipped when a password is already
 * stored.
 */
using Microsoft.Extensions.Logging;

using VideoOS.Utilities.Database.KeyManagement.Encryption;
using VideoOS.Utilities.Database.KeyManagement.KeyProvider;
using VideoOS.Utilities.Database.KeyManagement.PasswordProvider;

namespace VideoOS.Utilities.Database.KeyManagement
{
    internal class EncryptionKeyCreator: EncryptionKeyUpdater, IEncryptionKeyCreator
    {
        private readonly IDatabaseKeyProvider _databaseKeyProvider;

        public EncryptionKeyCreator(IPasswordProvider passwordProvider,
            IEncryptionProvider encryptionProvider,
            IDatabaseKeyProvider keyProvider,
            ILogger logger)
            : base(
                passwordProvider,
                encryptionProvider,
                keyProvider,
                logger)
        {
            _databaseKeyProvider = keyProvider;
        }

        /// <summary>
        /// If a password exists but no key does, the method returns without doing anything or
        /// logging. Inside the session the key is inserted before the password is written, so a
        /// failed insert leaves the password unwritten. The session has already opened the file by
        /// then, so the file may stay empty, and FilePasswordProvider.HasPassword counts an empty
        /// file as no password.
        /// </summary>
        public virtual void InsertPasswordAndKey(string newPassword, string accountName)
        {
            if (HasKey())
            {
                throw new KeyStorageException(KeyStorageErrorCode.KeyEncryptionOperationFailed, "Already has key.");
            }

            if (!PasswordProvider.HasPassword())
            {
                Logger.LogDebug("Key management: Generate key.");
                var encryptionKey = EncryptionProvider.GenerateKey();

                Logger.LogDebug("Key management: Encrypt key with new password.");
                var encryptedKeyForDatabase = EncryptionProvider.EncryptKey(newPassword, encryptionKey);

                Logger.LogDebug("Key management: Save new password and key.");

                using (var writingSession = PasswordProvider.StartWritingSession(accountName))
                {
                    _databaseKeyProvider.InsertKey(encryptedKeyForDatabase);
                    Logger.LogInformation("Key management: Master key successfully saved in the DB.");

                    writingSession.Write(newPassword);
                    Logger.LogInformation("Key management: Password successfully saved to file");
                }
            }
        }
    }
}
