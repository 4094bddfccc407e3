using System;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Logging;
using VideoOS.SqlUpdate.Core.Providers;
using VideoOS.SqlUpdate.Core.Scripts;
using VideoOS.Utilities.Database;

namespace VideoOS.SqlUpdate.Core.Operations
{
    /// <summary>
    /// Executes scripts and changes database-level settings on an open connection.
    /// </summary>
    internal class DbOperations : IDbOperations
    {
        private readonly ILogger _logger;

        public DbOperations(ILogger logger)
        {
            _logger = logger;
        }

        public void ExecuteScript(
            ScriptBase script,
            IEnumerable<KeyValuePair<string, string>> scriptContentReplacements,
            DatabaseConnection connection,
            IDatabaseVersionProvider databaseVersionProvider,
            string dbSchema)
        {
            try
            {
                // The version is set inside the same transaction, so a failed script never leaves
                // a bumped version behind.
                if (script.SupportsTransactions)
                {
                    // Disposing without Commit rolls the transaction back when the script throws.
                    using var transaction = connection.BeginTransaction();

                    script.Execute(
                        connection,
                        dbSchema,
                        scriptContentReplacements,
                        _logger);

                    TryUpdateDbVersion(script, connection, databaseVersionProvider);

                    transaction.Commit();
                }
                else
                {
                    // Without a transaction, a failure in a later batch leaves the earlier batches
                    // applied and the version unchanged.
                    script.Execute(
                        connection,
                        dbSchema,
                        scriptContentReplacements,
                        _logger);

                    TryUpdateDbVersion(script, connection, databaseVersionProvider);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError("Script {ScriptName} failed to execute with error: {Exception}", script.Name, ex.Message);
                throw;
            }
        }

        private static void TryUpdateDbVersion(
            ScriptBase script,
            DatabaseConnection connection,
            IDatabaseVersionProvider databaseVersionProvider)
        {
            if (script.IsUpgradeScript)
            {
                databaseVersionProvider.SetVersion(connection, script.Version);
            }
        }

        public void EnableSnapshotIsolation(DatabaseConnection connection)
        {
            // Clearing pooled connections first lets single-user mode take effect with fewer
            // sessions to kill.
            SqlConnection.ClearAllPools();
            // ROLLBACK IMMEDIATE ends other sessions and rolls back their open work; turning on
            // READ_COMMITTED_SNAPSHOT requires no other active connections.
            const string alterToSingleUserMode = "ALTER DATABASE CURRENT SET SINGLE_USER WITH ROLLBACK IMMEDIATE";
            const string setSnapshotIsolationState = "ALTER DATABASE CURRENT SET ALLOW_SNAPSHOT_ISOLATION ON; " +
                "ALTER DATABASE CURRENT SET READ_COMMITTED_SNAPSHOT ON";

            try
            {
                using var database = connection.CreateCommand(alterToSingleUserMode);
                database.ExecuteNonQuery();

                using var setSnapshot = connection.CreateCommand(setSnapshotIsolationState);
                setSnapshot.ExecuteNonQuery();
            }
            finally
            {
                const string multiUser = "ALTER DATABASE CURRENT SET MULTI_USER";
                using var database = connection.CreateCommand(multiUser);
                database.ExecuteNonQuery();
            }
        }

        public bool IsReadCommittedSnapshotIsolationEnabled(DatabaseConnection connection)
        {
            // Each flag is 1 when on, so a sum of 2 means both are enabled.
            const string enabled = "SELECT is_read_committed_snapshot_on+snapshot_isolation_state from sys.databases where name=DB_NAME()";
            using var command = connection.CreateCommand(enabled);
            // The cast to byte relies on the sum's SQL type and throws if the server returns
            // another type.
            var isEnabled = (byte)command.ExecuteScalar() == 2;
            return isEnabled;
        }

        /// <summary>
        /// Checks if the database exists
        /// </summary>
        /// <remarks>
        /// NOTE: This previously used ConnectionStringHelper.GetConnectionStringToMasterDb to connect to the master database.
        /// In hindsight this was wrong because it made assumptions about how the database backend handled connectionstrings and it
        /// made the assumption that master database was the correct database to connect to for checking if a database existed.
        /// It makes more sense to use the provided connection string 'as is' as this gives the database backends the opportunity 
        /// to decide where to establish the connection.
        /// </remarks>
        /// <param name="connectionString">The connection string to use to connect to the database</param>
        /// <returns>true if the database exists, false otherwise</returns>
        public bool DbExists(string connectionString)
        {
            // Any DatabaseException while opening counts as "does not exist", including login or
            // network failures.
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new ArgumentNullException(nameof(connectionString));
            }
            string connectionToService = connectionString;

            using (var connection = new DatabaseConnection(connectionToService, _logger))
            {
                try
                {
                    connection.Open();
                    return true;
                }
                catch (DatabaseException)
                {
                    // Pools are cleared so a failed pooled connection is not reused later.
                    SqlConnection.ClearAllPools();
                    return false;
                }
            }
        }

        public void SetCompatibilityLevel(DatabaseConnection connection, int compatibilityLevel)
        {
            using var databaseCommand = connection.CreateCommand();
            var quotedDatabase = connection.Database?.Replace("]", "]]");
            // The level is an int, so inserting it directly into the SQL text cannot break the
            // quoting.
            databaseCommand.CommandText = $"ALTER DATABASE [{quotedDatabase}] SET COMPATIBILITY_LEVEL = {compatibilityLevel}";
            databaseCommand.ExecuteNonQuery();
        }
    }
}
