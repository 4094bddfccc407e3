using EventServerDbUpdate.SqlHelpers;
using System;
using System.Data.SqlClient;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;

namespace EventServerDbUpdate.UpdateActions
{
    /// <summary>
    /// Update action class for creating the EventServer database in the database engine
    /// </summary>
    public class CreateDatabaseAction : IUpdateAction
    {
        private string _connectionString;
        private string _databaseName;
        private ISqlExecuteHelper _helper;

        /// <summary>
        /// Gets the event which gets fired during the update operations for reporting progress notifications
        /// </summary>
        public event UpdateEventHandler UpdateNotification = delegate { };

        /// <summary>
        /// Constructor for the CreateDatabaseAction class, receiving a helper class for SQL operations, the connection string (without initial catalog), the database name (initial catalog), and the source / named instance in the data source.
        /// </summary>
        /// <param name="connectionString"> The connection string for the SQL connection which contains all needed data for a successfull connection</param>
        /// <param name="databaseName"> The initial catalog / database name the connection string connects to</param>
        /// <param name="databaseSource"> The source = part of the connection string which contains the server name and an additional named instance determining an Express installation</param>
        /// <param name="helper"> The helper class for performing SQL Server queries</param>
        public CreateDatabaseAction(string connectionString, string databaseName, string databaseSource, ISqlExecuteHelper helper)
        {
            _helper = helper;
            var connectionStringBuilder = new SqlConnectionStringBuilder(helper.GetSqlConnectionString(connectionString, databaseSource, databaseName));
            
            _databaseName = connectionStringBuilder.InitialCatalog;

            _connectionString = _helper.GetSqlConnectionStringSourceOnly(connectionString, databaseSource);

            // If the connection string yields no catalog, the helper's own database name lookup is
            // used instead.
            if (string.IsNullOrEmpty(_databaseName))
            {
                _databaseName = _helper.GetDatabaseName(connectionString);
            }
        }

        /// <summary>
        /// Updates the EventServer database by adding it to the database engine
        /// </summary>
        public void Update()
        {
            int retries = 2;
            while (retries > 0)
            {
                try
                {
                    bool dbAdded = CreateDatabase(_connectionString, _databaseName);

                    if (dbAdded)
                    {
                        OnNotification(String.Format(CultureInfo.InvariantCulture, "AddDatabase(): Database {0} successfully added", _databaseName));
                    }
                    else
                    {
                        OnNotification(String.Format(CultureInfo.InvariantCulture, "AddDatabase(): Database {0} allready exists, skipping", _databaseName));
                    }
                }
                catch (SqlException exception)
                {
                    // The file name already exists. Most likely an orphan MDF file exists.
                    if (exception.Number == 5170)
                    {
                        string dbFileName = "Unknown";
                        // Resolve file name
                        Match fileNameMatch = Regex.Match(exception.Message, @"\'(.+)\'");
                        if (fileNameMatch.Success)
                        {
                            dbFileName = fileNameMatch.Groups[1].Value;
                        }

                        string updateActionsMessage = String.Format(CultureInfo.InvariantCulture, "AddDatabase(): Error installing database. Cannot create file '{0}' because it already exists. Exception: {1}", dbFileName, exception.Message);

                        throw new Exception(updateActionsMessage);
                    }

                    // Every other SqlException gets one retry after ten seconds, for two attempts
                    // in total.
                    retries--;

                    // No retries left, give up
                    if (retries == 0)
                    {
                        throw new Exception(String.Format(CultureInfo.InvariantCulture, "AddDatabase(): Failed to add database to database engine with error message: {0}", exception.Message));
                    }

                    OnNotification(
                        String.Format(
                            CultureInfo.InvariantCulture,
                            "AddDatabase(): Failed to add database to database engine with error message: {0}, will retry",
                            exception.Message));

                    // Sleep for 10s and retry
                    Thread.Sleep(10000);
                    // Every successful path falls through to the return below; only a retry loops
                    // back here.
                    continue;
                }
                catch (Exception exception)
                {
                    // A non-SQL failure is rethrown without retry. An Exception thrown from the
                    // SqlException handler above passes straight out and is not wrapped again.
                    throw new Exception(String.Format(CultureInfo.InvariantCulture, "AddDatabase(): Failed to add database to database engine with error message: {0}", exception.Message));
                }
                return;
            }
        }

        private bool CreateDatabase(string connectionString, string databaseName)
        {
            bool dbExists = false;

            using (var conn = _helper.GetSqlConnection(connectionString))
            {
                // The existence check makes the action repeatable: an existing database is skipped
                // and reported as such, never recreated.
                string query = String.Format(CultureInfo.InvariantCulture, "SELECT * FROM master.dbo.sysdatabases WHERE [name] = '{0}'", EscapeSqlLiteral(databaseName));

                using (var command = _helper.GetSqlCommand(conn, query))
                {
                    using (var reader = command.ExecuteReader())
                    {
                        if (reader.HasRows)
                            dbExists = true;
                    }
                }

                if (!dbExists)
                {
                    // The collation is fixed here, so the database does not take the server's
                    // default collation.
                    query = String.Format(CultureInfo.InvariantCulture, "CREATE DATABASE [{0}] COLLATE SQL_Latin1_General_CP1_CI_AS", EscapeSqlIdentifier(databaseName));

                    using (var command = _helper.GetSqlCommand(conn, query))
                    {
                        command.ExecuteNonQuery();
                    }
                }
                // The result is true only when this call created the database.
                return !dbExists;
            }
        }

        private static string EscapeSqlIdentifier(string value)
        {
            return value == null ? null : value.Replace("]", "]]");
        }

        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Simple name property returning the name of the update action.
        /// This should be used when performing notifications for easier debugging.
        /// </summary>
        public string Name
        {
            get { return "CreateDatabaseAction"; }
        }

        private void OnNotification(string message)
        {
            UpdateNotification(this, new UpdateEventArgs(message));
        }
    }
}
