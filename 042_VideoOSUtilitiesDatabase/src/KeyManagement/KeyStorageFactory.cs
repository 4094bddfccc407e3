using System;
using System.IO;
using VideoOS.Utilities.Database.KeyManagement.Encryption;
using VideoOS.Utilities.Database.KeyManagement.KeyProvider;
using VideoOS.Utilities.Database.KeyManagement.PasswordProvider;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Utilities.Database.KeyManagement
{
    public static class KeyStorageFactory
    {
        private const string Filename = "436030EF-CD5D-4722-B75C-FFD3B1FEAEF0.txt";
        private const string FolderName = "KeyManagement";

        /// <summary>
        /// Creates the KeyStorage using a filepassword provider and a database key provider
        /// </summary>
        /// <param name="manufacturerName">The name of the manufacturer creating the provider. Will be part of the creation of the path for the password file</param>
        /// <param name="sqlConnectionManager">SQL connection used for accessing the key in the database.</param>
        /// <param name="logger">Logger</param>
        /// <returns>IKeyStorage instance</returns>
        public static IKeyStorage CreateKeyStorage(string manufacturerName, ISqlConnectionManager sqlConnectionManager, ILog logger)
        {
            // An empty manufacturer name is rejected because it forms the first path segment of
            // the password folder.
            if (string.IsNullOrEmpty(manufacturerName))
            {
                throw new ArgumentNullException(nameof(manufacturerName));
            }

            if (sqlConnectionManager == null)
            {
                throw new ArgumentNullException(nameof(sqlConnectionManager));
            }

            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            // The password file ends up at
            // CommonApplicationData\<manufacturerName>\KeyManagement\<Filename>; changing either
            // constant orphans existing password files.
            var passwordProvider = new FilePasswordProvider(Path.Combine(manufacturerName, FolderName), Filename);
            var encryptionProvider = new EncryptionProvider();
            // The key itself lives in SQL Server while only the password is on disk, so both
            // stores are needed to recover the key.
            var keyProvider = new DatabaseKeyProvider(sqlConnectionManager);

            return new KeyStorage(passwordProvider, encryptionProvider, keyProvider, logger);
        }
    }
}
