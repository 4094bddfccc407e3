/*
 * Reads the encrypted key from the EncryptionKeys row with the fixed MasterKeyId and decodes it
 * from Base64. TryReadKey is the single query path. It returns null both when the row is missing
 * and when the table does not exist, and ReadKey and HasKey build on it. The protected field
 * shares the connection manager with DatabaseKeyProvider.
 */
using System;
using Microsoft.Data.SqlClient;

namespace VideoOS.Utilities.Database.KeyManagement.KeyProvider
{
    /// <inheritdoc />
    public class DatabaseKeyReader : IDatabaseKeyReader
    {
        protected readonly ISqlConnectionManager _sqlConnectionManager;
        
        /// <summary>
        /// Every read, update and insert in both key classes targets this one id.
        /// </summary>
        public static readonly string MasterKeyId = "49c1d447-0c9f-4814-8c34-73937fe87073";
        
        public DatabaseKeyReader(ISqlConnectionManager sqlConnectionManager)
        {
            if (sqlConnectionManager == null)
            {
                throw new ArgumentNullException(nameof(sqlConnectionManager));
            }

            _sqlConnectionManager = sqlConnectionManager;
        }

        private static byte[] DecodeKey(string encodedKey)
        {
            return Convert.FromBase64String(encodedKey);
        }

        /// <inheritdoc />
        public byte[] ReadKey()
        {
            var key = TryReadKey();

            if (key == null)
            {
                throw new KeyStorageException(KeyStorageErrorCode.KeyIsMissingFromDatabaseOnRead, "Key is missing from the database when trying to read it.");
            }

            return key;
        }

        /// <inheritdoc />
        public bool HasKey()
        {
            // Performs a full read and decode, so it can throw the same database and decoding
            // errors as ReadKey.
            return TryReadKey() != null;
        }

        /// <inheritdoc />
        public byte[] TryReadKey()
        {
            // ExecuteScalar returns null when no row matches, which gives null here. A stored
            // value that is not valid Base64 throws FormatException from Convert.FromBase64String,
            // and that exception is not caught here.
            try
            {
                return _sqlConnectionManager.ExecuteRetryable(connection =>
                {
                    const string sqlCommand = "SELECT [Key] FROM [dbo].[EncryptionKeys] WHERE [Id] = @Id";

                    using (var command = connection.CreateCommand(sqlCommand))
                    {
                        command.AddParameter(new DatabaseParameter("@Id", MasterKeyId));
                        string encodedKey = (string)command.ExecuteScalar();

                        if (encodedKey == null)
                        {
                            return null;
                        }

                        return DecodeKey(encodedKey);
                    }
                });
            }
            catch (DatabaseException ex)
            {
                if (ex.IsObjectNotFoundException)
                {
                    return null;
                }

                throw;
            }
        }
    }
}
