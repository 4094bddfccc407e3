/*
 * Changes the password that protects the database key without changing the key itself.
 * ChangePassword reads the current password, decrypts the stored key with it and re-encrypts the
 * same key bytes under the new password with a fresh salt. It then replaces the database row and
 * the password file, in that order, inside one writing session.
 */
using System;

using Microsoft.Extensions.Logging;

using VideoOS.Utilities.Database.KeyManagement.Encryption;
using VideoOS.Utilities.Database.KeyManagement.KeyProvider;
using VideoOS.Utilities.Database.KeyManagement.PasswordProvider;

namespace VideoOS.Utilities.Database.KeyManagement
{
    internal class EncryptionKeyUpdater : EncryptionKeyReader, IEncryptionKeyUpdater
    {
        private readonly IDatabaseKeyProvider _databaseKeyProvider;

        public EncryptionKeyUpdater(IPasswordProvider passwordProvider,
            IEncryptionProvider encryptionProvider, IDatabaseKeyProvider databaseKeyProvider, ILogger logger)
                : base(passwordProvider, encryptionProvider, databaseKeyProvider, logger)
        {
            _databaseKeyProvider = databaseKeyProvider ?? throw new ArgumentNullException(nameof(databaseKeyProvider));
        }

        /// <summary>
        /// A failure before the session opens, such as a missing password file or a stored password
        /// that no longer decrypts the key, throws before anything is written. If UpdateKey fails,
        /// the new password is not written; the file was opened without truncation, so it keeps the
        /// old password.
        /// </summary>
        public virtual void ChangePassword(string newPassword, string accountName)
        {
            Logger.LogDebug("Key management: Read old password.");
            var oldPassword = PasswordProvider.ReadPassword();

            Logger.LogDebug("Key management: Read existing encryption key.");
            var encryptedKeyFromDatabase = _databaseKeyProvider.ReadKey();

            Logger.LogDebug("Key management: Decrypt key.");
            var decryptedKeyFromDatabase = EncryptionProvider.DecryptKey(oldPassword, encryptedKeyFromDatabase);

            Logger.LogDebug("Key management: Encrypt key with new password.");
            var encryptedKeyForDatabase = EncryptionProvider.EncryptKey(newPassword, decryptedKeyFromDatabase);

            Logger.LogDebug("Key management: Save new password and key.");
            using (var writingSession = PasswordProvider.StartWritingSession(accountName))
            {
                _databaseKeyProvider.UpdateKey(encryptedKeyForDatabase);

                Logger.LogInformation("Key management: Master key successfully saved in the DB.");

                writingSession.Write(newPassword);

                Logger.LogInformation("Key management: Password successfully saved to file");
            }
        }
    }
}
