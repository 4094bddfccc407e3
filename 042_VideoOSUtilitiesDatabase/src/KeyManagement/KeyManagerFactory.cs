/*
 * Builds the key management objects from one set of parts: a FilePasswordProvider, an
 * EncryptionProvider, and a database key reader or provider on the given connection manager. The
 * four manufacturer-based methods all place the password file under the same fixed file name
 * inside manufacturerName\KeyManagement. A reader, updater and creator made for the same
 * manufacturer therefore share one password file and one key row. The returned objects differ only
 * in how much they may change: read only, change the password, create a key, or create with key
 * creation refused.
 */
using System;
using System.IO;

using Microsoft.Extensions.Logging;

using VideoOS.Utilities.Database.KeyManagement.Encryption;
using VideoOS.Utilities.Database.KeyManagement.KeyProvider;
using VideoOS.Utilities.Database.KeyManagement.PasswordProvider;

namespace VideoOS.Utilities.Database.KeyManagement
{
    public static class KeyManagerFactory
    {
        /// <summary>
        /// Every provider made here uses this name unchanged. If it changes, HasPassword and
        /// ReadPassword no longer find password files written under the old name.
        /// </summary>
        private const string Filename = "436030EF-CD5D-4722-B75C-FFD3B1FEAEF0.txt";

        private const string FolderName = "KeyManagement";

        /// <summary>
        /// manufacturerName is combined into a relative folder path, which FilePasswordProvider
        /// later roots under the common application data folder. An empty string is rejected with
        /// ArgumentNullException, the same as null.
        /// </summary>
        public static IEncryptionKeyReader GetEncryptionKeyReader(string manufacturerName, ISqlConnectionManager sqlConnectionManager, ILogger logger)
        {
            if (string.IsNullOrEmpty(manufacturerName))
            {
                throw new ArgumentNullException(nameof(manufacturerName));
            }

            var passwordProvider = new FilePasswordProvider(Path.Combine(manufacturerName, FolderName), Filename);

            var encryptionProvider = new EncryptionProvider();

            // A reader is enough here, since the returned object has no operation that writes the
            // key row.
            var databaseKeyReader = new DatabaseKeyReader(sqlConnectionManager);

            return new EncryptionKeyReader(passwordProvider, encryptionProvider, databaseKeyReader, logger);
        }

        public static IEncryptionKeyUpdater GetEncryptionKeyUpdater(string manufacturerName, ISqlConnectionManager sqlConnectionManager, ILogger logger)
        {
            if (string.IsNullOrEmpty(manufacturerName))
            {
                throw new ArgumentNullException(nameof(manufacturerName));
            }

            var passwordProvider = new FilePasswordProvider(Path.Combine(manufacturerName, FolderName), Filename);

            var encryptionProvider = new EncryptionProvider();

            var databaseKeyProvider = new DatabaseKeyProvider(sqlConnectionManager);

            return new EncryptionKeyUpdater(passwordProvider, encryptionProvider, databaseKeyProvider, logger);
        }

        public static IEncryptionKeyCreator GetEncryptionKeyCreator(string manufacturerName, ISqlConnectionManager sqlConnectionManager, ILogger logger)
        {
            if (string.IsNullOrEmpty(manufacturerName))
            {
                throw new ArgumentNullException(nameof(manufacturerName));
            }

            var passwordProvider = new FilePasswordProvider(Path.Combine(manufacturerName, FolderName), Filename);

            return GetEncryptionKeyCreator(
                sqlConnectionManager,
                logger,
                passwordProvider);
            
        }

        /// <summary>
        /// Produces a creator whose InsertPasswordAndKey throws InvalidOperationException, while
        /// the inherited read, verify and change-password operations keep working.
        /// </summary>
        public static IEncryptionKeyCreator GetRestrictedEncryptionKeyCreator(string manufacturerName, ISqlConnectionManager sqlConnectionManager, ILogger logger)
        {
            if (string.IsNullOrEmpty(manufacturerName))
            {
                throw new ArgumentNullException(nameof(manufacturerName));
            }

            var passwordProvider = new FilePasswordProvider(Path.Combine(manufacturerName, FolderName), Filename);

            var encryptionProvider = new EncryptionProvider();

            DatabaseKeyProvider databaseKeyProvider = new DatabaseKeyProvider(sqlConnectionManager);

            return new RestrictedEncryptionKeyCreator(passwordProvider, encryptionProvider, databaseKeyProvider, logger);
        }

        /// <summary>
        /// Lets the caller supply any IPasswordProvider instead of the file-based one. A null
        /// passwordProvider is rejected by the EncryptionKeyReader constructor.
        /// </summary>
        public static IEncryptionKeyCreator GetEncryptionKeyCreator(ISqlConnectionManager sqlConnectionManager, ILogger logger, IPasswordProvider passwordProvider)
        {
            var encryptionProvider = new EncryptionProvider();

            DatabaseKeyProvider databaseKeyProvider = new DatabaseKeyProvider(sqlConnectionManager);

            return new EncryptionKeyCreator(passwordProvider, encryptionProvider, databaseKeyProvider, logger);
        }
    }
}
