/*
 * Writes the encrypted key to a single row of the EncryptionKeys table, adding the write side to
 * DatabaseKeyReader. Keys are stored as Base64 text under the fixed MasterKeyId. InsertKey creates
 * the table when it does not exist and then inserts the row. UpdateKey requires the row to exist
 * and overwrites its value. Both write through the connection manager's ExecuteRetryable.
 */
using System;

namespace VideoOS.Utilities.Database.KeyManagement.KeyProvider
{
    /// <inheritdoc />
    public class DatabaseKeyProvider : DatabaseKeyReader, IDatabaseKeyProvider, IKeyProvider
    {
        public DatabaseKeyProvider(ISqlConnectionManager sqlConnectionManager) : base(sqlConnectionManager)
        {
        }
        /// <inheritdoc />
        public void UpdateKey(byte[] key)
        {
            // The existence check is a separate database call made before the UPDATE. A missing
            // row is therefore reported as KeyIsMissingFromDatabaseOnUpdating, instead of an
            // UPDATE that quietly affects zero rows.
            if (TryReadKey() == null)
            {
                throw new KeyStorageException(KeyStorageErrorCode.KeyIsMissingFromDatabaseOnUpdating, "Key is missing from the database when trying to update it.");
            }

            _sqlConnectionManager.ExecuteRetryable(connection =>
            {
                const string sqlCommand = "UPDATE [dbo].[EncryptionKeys] SET [Key] = @Key WHERE [Id] = @Id";
                using (var command = connection.CreateCommand(sqlCommand))
                {
                    var encodedKey = EncodeKey(key);
                    command.AddParameter(new DatabaseParameter("@Key", encodedKey));
                    command.AddParameter(new DatabaseParameter("@Id", MasterKeyId));

                    command.ExecuteNonQuery();
                }
            });
        }

        /// <summary>
        /// Base64 uses 4 characters for every 3 bytes, rounded up. A 56-byte blob becomes 76
        /// characters, and the nvarchar(512) column holds at most 384 bytes of encrypted key.
        /// </summary>
        private static string EncodeKey(byte[] key)
        {
            return Convert.ToBase64String(key);
        }

        /// <inheritdoc />
        public void InsertKey(byte[] key)
        {
            // The table check, the table creation and the insert all run on the same connection
            // within one ExecuteRetryable call. When the row already exists, the insert violates
            // the primary key on Id, so this method does not overwrite an existing key.
            _sqlConnectionManager.ExecuteRetryable(connection =>
            {
                if (!TableExists(connection))
                {
                    CreateEncryptionKeysTable(connection);
                }

                InsertKey(connection, EncodeKey(key));
            });
        }

        /// <summary>
        /// Probes the table with a query. Success, with or without a row, means the table exists.
        /// Only a DatabaseException flagged as object-not-found counts as missing, and every other
        /// database error is rethrown.
        /// </summary>
        private static bool TableExists(DatabaseConnection connection)
        {
            try
            {
                const string sqlCommand = "SELECT [Key] FROM [dbo].[EncryptionKeys] WHERE [Id] = @Id";

                using (var executionCommand = connection.CreateCommand(sqlCommand))
                {
                    executionCommand.AddParameter(new DatabaseParameter("@Id", MasterKeyId));

                    executionCommand.ExecuteScalar(); 
                    return true;
                }
            }
            catch (DatabaseException ex)
            {
                if (ex.IsObjectNotFoundException)
                {
                    return false;
                }

                throw;
            }
        }

        internal static void CreateEncryptionKeysTable(DatabaseConnection connection)
        {
            // Id is char(36), which matches the 36-character MasterKeyId string.
            const string sqlCommandText = "CREATE TABLE [dbo].[EncryptionKeys](\r\n    [Id] [char](36) NOT NULL,\r\n    [Key] [nvarchar](512) NOT NULL,\r\n    CONSTRAINT [PK_EncryptionKeys] PRIMARY KEY CLUSTERED ([Id] ASC)\r\n)";

            using (var createTableCommand = connection.CreateCommand())
            {
                createTableCommand.CommandText = sqlCommandText;
                createTableCommand.ExecuteNonQuery();
            }
        }

        internal static void InsertKey(DatabaseConnection connection, string key)
        {
            const string sqlCommand = "INSERT [dbo].[EncryptionKeys] ([Id], [Key]) VALUES (@Id, @Key)";

            using (var insertKeyCommand = connection.CreateCommand(sqlCommand))
            {
                insertKeyCommand.AddParameter(new DatabaseParameter("@Id", MasterKeyId));
                insertKeyCommand.AddParameter(new DatabaseParameter("@Key", key));

                insertKeyCommand.ExecuteNonQuery();
            }
        }
    }
}
