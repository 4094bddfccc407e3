/*
 * Stores the master key as a Base64 string in a SQL Server table and reads, updates or checks for
 * it. Reads and updates run stored procedures through ExecuteSqlAction, which opens a new
 * connection per call and maps SqlException and InvalidOperationException to KeyStorageException
 * codes. HasKey runs two plain COUNT queries through ExecuteQuery instead. Reading, updating and
 * checking report failures as KeyStorageException, apart from HasKey letting OutOfMemoryException
 * through. More specific codes thrown inside are kept, and the rest become UnknownDatabaseError.
 * UpdateKey only replaces an existing key and never creates one.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using VideoOS.Diagnostics.Logging;
using VideoOS.Utilities.Database;

namespace VideoOS.Common.EnvironmentServices.KeyManagement.KeyProvider
{
    public class DatabaseKeyProvider : IKeyProvider
    {
        private readonly ISqlConnectionManager _sqlConnectionManager;
        private readonly ILog _logger;

        public DatabaseKeyProvider(ISqlConnectionReadonlyStorage sqlConnectionStorage, ILog logger)
        {
            if (sqlConnectionStorage is null)
            {
                throw new ArgumentNullException(nameof(sqlConnectionStorage));
            }

            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            // Connections come from a manager built here over the given storage; each query below
            // asks it for a new connection and disposes that connection afterwards.
            _sqlConnectionManager = new SqlConnectionManager(sqlConnectionStorage);
        }

        /// <summary>
        /// Reads the key from the database
        /// </summary>
        /// <returns></returns>
        public byte[] ReadKey()
        {
            string key;
            try
            {
                // ReadEncryptionKey is run as a stored procedure, and only the first column of the
                // first row is read.
                var hasKey = TryExecuteQueryKey("ReadEncryptionKey", out key);
                if (!hasKey)
                {
                    throw new KeyStorageException(KeyStorageErrorCode.KeyIsMissingFromDatabaseOnRead, "Key is missing from the database when trying to read it.");
                }
                return DecodeKey(key);
            }
            catch (KeyStorageException)
            {
                // Rethrowing keeps the codes set by ExecuteSqlAction and the missing-key code
                // instead of flattening them to UnknownDatabaseError.
                throw;
            }
            catch
            {
                // Anything else ends up here without the original exception attached, including a
                // FormatException when the stored text is not valid Base64.
                throw new KeyStorageException(KeyStorageErrorCode.UnknownDatabaseError, "Couldn't access database.");
            }
        }

        /// <summary>
        /// Updates the key in the database to a new key
        /// </summary>
        /// <param name="key"></param>
        public void UpdateKey(byte[] key)
        {
            try
            {
                // UpdateKey requires both the table and the key row to exist; a missing key is
                // reported rather than inserted.
                var hasKey = HasKey();

                if (!hasKey)
                {
                    throw new KeyStorageException(KeyStorageErrorCode.KeyIsMissingFromDatabaseOnUpdating, "Key is missing from the database when trying to update it.");
                }

                var encodedKey = EncodeKey(key);

                // The key goes to UpdateEncryptionKey as the @Key parameter in Base64 form, the
                // same form ReadKey decodes.
                ExecuteNonQuery("UpdateEncryptionKey", new[] { new SqlParameter("@Key", encodedKey) });
            }
            catch (KeyStorageException)
            {
                throw;
            }
            catch
            {
                throw new KeyStorageException(KeyStorageErrorCode.UnknownDatabaseError, "Couldn't access database.");
            }
        }

        /// <summary>
        /// Checks the database if the Encryptionkeys table exists and if it holds the Key-Value
        /// </summary>
        /// <returns>Boolean if there is a key in the database; Otherwise false</returns>
        public bool HasKey()
        {
            try
            {
                //Check if the EncryptionKeys tableobject exists
                if (ExecuteQuery("SELECT COUNT(*) FROM sys.objects WHERE object_id = OBJECT_ID(N\'[dbo].[EncryptionKeys]\')") == 0)
                {
                    return false;
                }

                //Check for existing Encryption key in the selected table
                if (ExecuteQuery("SELECT COUNT(*) FROM [dbo].[EncryptionKeys] WHERE [Id] = '49c1d447-0c9f-4814-8c34-73937fe87073'") == 0)
                {
                    return false;
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Errors from ExecuteQuery arrive here unmapped, since it does not go through
                // ExecuteSqlAction. All of them are reported as UnknownDatabaseError, with the
                // cause kept as the inner exception.
                throw new KeyStorageException(KeyStorageErrorCode.UnknownDatabaseError, "Something went wrong when trying to check the key", e);
            }

            // True only when both counts are nonzero.
            return true;
        }

        private static byte[] DecodeKey(string encodedKey)
        {
            return Convert.FromBase64String(encodedKey);
        }

        private static string EncodeKey(byte[] key)
        {
            return Convert.ToBase64String(key);
        }

        /// <summary>
        /// Executes the given query expecting an int
        /// </summary>
        /// <param name="query"></param>
        /// <returns>Int from the database input</returns>
        private int ExecuteQuery(string query)
        {
            // Stays 0 when the query returns no row, which HasKey treats the same as a count of
            // zero.
            int result = 0;

            using (var connection = _sqlConnectionManager.GetSqlConnection())
            {
                connection.Open();

                using (SqlCommand objCommand = new SqlCommand(query, connection))
                {
                    objCommand.CommandType = CommandType.Text;

                    using (SqlDataReader reader = objCommand.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            // COUNT(*) yields an int, which is what GetInt32 expects; a column of
                            // another type would throw here.
                            result = reader.GetInt32(0);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Executes the given query and try to parse the sqlDataReader to a key
        /// </summary>
        /// <param name="procedureName"></param>
        /// <param name="key"></param>
        /// <returns>Returns if there is a response and insert the key in the given out variable</returns>
        private bool TryExecuteQueryKey(string procedureName, out string key)
        {
            // These locals are captured and filled by the lambda, and hasKey stays false when the
            // procedure returns no row.
            string result = default;
            var hasKey = false;

            ExecuteSqlAction(procedureName, connection =>
            {
                using (var objCommand = new SqlCommand(procedureName, connection))
                {
                    objCommand.CommandType = CommandType.StoredProcedure;

                    using (var reader = objCommand.ExecuteReader())
                    {
                        hasKey = reader.Read();
                        if (hasKey)
                        {
                            result = reader.GetString(0);
                        }
                    }
                }
            });

            // The out value is set only after the action completes; if the action throws, the
            // exception leaves this method first.
            key = result;

            return hasKey;
        }

        /// <summary>
        /// Executes a non query action
        /// </summary>
        /// <param name="procedureName"></param>
        /// <param name="parameters"></param>
        private void ExecuteNonQuery(string procedureName, SqlParameter[] parameters)
        {
            ExecuteSqlAction(procedureName, connection =>
            {
                using (var objCommand = new SqlCommand(procedureName, connection))
                {
                    objCommand.CommandType = CommandType.StoredProcedure;
                    if (parameters.Any())
                    {
                        objCommand.Parameters.AddRange(parameters);
                    }
                    objCommand.ExecuteNonQuery();
                }
            });
        }

        /// <summary>
        /// Executes the given action. Using the connectionstorage to setup the database connection.
        /// </summary>
        /// <param name="procedureName"></param>
        /// <param name="sqlAction"></param>
        private void ExecuteSqlAction(string procedureName, Action<SqlConnection> sqlAction)
        {
            try
            {
                // The using declaration disposes the connection at the end of the try block,
                // before any catch clause runs.
                using var connection = _sqlConnectionManager.GetSqlConnection();

                connection.Open();

                sqlAction.Invoke(connection);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (SqlException e)
            {
                // Two SqlException numbers get their own codes, as their messages say; any other
                // number is logged and reported as UnknownDatabaseError with the procedure name.
                switch (e.Number)
                {
                    case 2812:
                        throw new KeyStorageException(KeyStorageErrorCode.StoredProcedureNotFound, "Could not find stored procedure", e);
                    case 4060:
                        throw new KeyStorageException(KeyStorageErrorCode.RequestedDatabaseCannotBeFound, "Requested database cannot be found", e);
                    default:
                        _logger.LogError("Failed to execute stored procedure '{0}' with message: {1}", procedureName, e.Message);
                        throw new KeyStorageException(KeyStorageErrorCode.UnknownDatabaseError, "Failed to execute stored procedure '" + procedureName + "' with message: " + e.Message, e);
                }
            }
            catch (InvalidOperationException e)
            {
                _logger.LogError("Failed to execute stored procedure '{0}' with message: {1}", procedureName, e.Message);
                throw new KeyStorageException(KeyStorageErrorCode.UnknownDatabaseError, "Failed to execute stored procedure '" + procedureName + "' with message: " + e.Message, e);
            }
        }
    }
}
