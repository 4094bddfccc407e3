/*
 * Reports whether a database can be reached. It first tries the configured database, and if that
 * fails it tries the master database on the same server. A failure on the configured database
 * followed by success on master gives ConnectedMasterOnly. Each try opens and disposes one
 * connection and logs a failure instead of throwing it.
 */
using VideoOS.Diagnostics.Logging;
using VideoOS.Utilities.Database;

namespace VideoOS.SqlUpdate.Core.Connection
{
    public enum DatabaseConnectionStatus
    {
        Connected,
        ConnectedMasterOnly,
        Unreachable
    }

    public class DatabaseConnectionStatusProvider
    {
        private readonly ILog logger;

        public DatabaseConnectionStatusProvider(ILog logger)
        {
            this.logger = logger;
        }

        public DatabaseConnectionStatus TestSqlConnection(IDatabaseConnectionInfo databaseConnectionInfo)
        {
            if (databaseConnectionInfo == null)
            {
                throw new System.ArgumentNullException(nameof(databaseConnectionInfo));
            }

            if (RunTestSqlConnection(databaseConnectionInfo))
            {
                return DatabaseConnectionStatus.Connected;
            }

            // Runs only after the first attempt has failed, using a copy of the connection info
            // that points at master.
            if (RunTestSqlConnection(databaseConnectionInfo.CloneWithMasterDatabaseName()))
            {
                return DatabaseConnectionStatus.ConnectedMasterOnly;
            }

            return DatabaseConnectionStatus.Unreachable;
        }

        private bool RunTestSqlConnection(IDatabaseConnectionInfo databaseConnectionInfo)
        {
            try
            {
                using (var connection = new SqlConnectionManager(databaseConnectionInfo, null).GetSqlConnection())
                {
                    OpenSqlConnection(connection);
                }
            }
            catch (DatabaseException ex)
            {
                // Only DatabaseException is caught and turned into false, so any other exception
                // reaches the caller. With a null logger, failures go unrecorded.
                logger?.LogError($"Could not connect to database: '{databaseConnectionInfo.DatabaseName}' using database server: '{databaseConnectionInfo.ServerName}'.");
                logger?.LogError(ex.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Virtual so that a subclass can replace the actual open call.
        /// </summary>
        protected virtual void OpenSqlConnection(DatabaseConnection connection)
        {
            connection.Open();
        }
    }
}
