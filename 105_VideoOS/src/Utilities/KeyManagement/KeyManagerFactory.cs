using System;
using System.IO;
using VideoOS.Diagnostics.Logging;
using VideoOS.Utilities.Database;
using VideoOS.Utilities.KeyManagement.Encryption;
using VideoOS.Utilities.KeyManagement.KeyProvider;
using VideoOS.Utilities.KeyManagement.PasswordProvider;

namespace VideoOS.Utilities.KeyManagement
{
    /// <summary>
    /// A factory responsible for creating instances of <see cref="IKeyManager"/>
    /// </summary>
    public static class KeyManagerFactory
    {
        /// <summary>
        /// Creates a <see cref="IKeyManager"/> instance with a file password provider based on the manufacturer name.
        /// Known implementation details: The file is fixed and the folder part of the path is based on the manufacturer name.
        /// </summary>
        /// <param name="manufacturerName"></param>
        /// <param name="sqlConnectionManager"></param>
        /// <param name="logger"></param>
        /// <returns>An instance of key manager</returns>
        public static IKeyManager CreateKeyManager(string manufacturerName, ISqlConnectionManager sqlConnectionManager, ILog logger)
        {
            // Empty names are rejected too, though the exception type says null.
            if (string.IsNullOrEmpty(manufacturerName))
            {
                throw new ArgumentNullException(nameof(manufacturerName));
            }

            // The relative folder is manufacturerName\KeyManagement, for example
            // "Acme\KeyManagement"; how FilePasswordProvider resolves that path and what its third
            // argument does are decided there.
            var passwordProvider =
                new FilePasswordProvider(Path.Combine(manufacturerName, FolderName), Filename, true);

            return CreateKeyManager(sqlConnectionManager, logger, passwordProvider);
        }

        /// <summary>
        /// This overload lets callers supply their own password provider; the key always comes from
        /// the database.
        /// </summary>
        public static IKeyManager CreateKeyManager(ISqlConnectionManager sqlConnectionManager, ILog logger, IPasswordProvider passwordProvider)
        {
            if (sqlConnectionManager == null)
            {
                throw new ArgumentNullException(nameof(sqlConnectionManager));
            }

            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            if (passwordProvider == null)
            {
                throw new ArgumentNullException(nameof(passwordProvider));
            }
            
            var encryptionProvider = new EncryptionProvider();
            var keyProvider = new DatabaseKeyProvider(sqlConnectionManager);
            return new KeyManager(passwordProvider, encryptionProvider, keyProvider, logger);
        }

        /// <summary>
        /// Fixed name of the password file; changing it orphans passwords already saved under the
        /// old name.
        /// </summary>
        private const string Filename = "436030EF-CD5D-4722-B75C-FFD3B1FEAEF0.txt";
        private const string FolderName = "KeyManagement";
    }
}
