/*
 * Brings a database up to date by running script folders found under an update root path against
 * one SQL connection. Update opens a connection from a server-only connection string and switches
 * to the target database. It then runs the initial schema, version, tables, functions and
 * procedures steps in that order, each delegated to ISqlScriptExecution with its own subfolder.
 * The SKU goes only to the functions and procedures steps. A SqlException with error number 904
 * restarts the whole sequence once after a pause; other failures end the update with an exception.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using EventServerDbUpdate.ScriptHelpers;
using EventServerDbUpdate.SqlHelpers;

namespace EventServerDbUpdate.UpdateActions
{
    public class DatabaseUpdateAction : IUpdateAction
    {
        #region Privates

        private string                  _databaseName;
        private string                  _updatePath;
        private string                  _connectionString;
        private ISqlScriptExecution     _sqlExecuter;
        private ISqlExecuteHelper       _sqlHelper;
        private SKU                     _sku;

        #endregion

        #region IUpdateAction implementation

        public event UpdateEventHandler UpdateNotification = delegate { };

        public DatabaseUpdateAction(string connectionString, string databaseName, string databaseSource, string updateRootPath, SKU sku, ISqlExecuteHelper helper, ISqlScriptExecution sqlExecuter)
        {
            _sqlHelper      = helper;
            _sqlExecuter    = sqlExecuter;

            // The name comes from parsing the helper's full connection string, so _databaseName is
            // whatever Initial Catalog that string carries after the helper combines the three
            // inputs.
            System.Data.SqlClient.SqlConnectionStringBuilder b = new System.Data.SqlClient.SqlConnectionStringBuilder(helper.GetSqlConnectionString(connectionString, databaseSource, databaseName));
            _databaseName   = b.InitialCatalog;
            // Connections are built from this server-only string; the database is selected later
            // with USE.
            _connectionString = helper.GetSqlConnectionStringSourceOnly(connectionString, databaseSource);

            _updatePath     = updateRootPath;
            _sku            = sku;
        }

        /// <summary>
        /// Start the Database update
        /// </summary>
        public void Update()
        {
            // Two attempts in total: the first 904 error retries, the second ends the update.
            int numberOfTries = 2;
            OnNotification(string.Format(CultureInfo.InvariantCulture, "DatabaseUpdateAction(): ConnectionString = {0}", _connectionString));
            while (numberOfTries > 0)
            {
                // Only SqlException is caught; any other exception from a step leaves Update as
                // thrown, without a retry.
                try
                {
                    // Each attempt gets a new connection, disposed when the attempt ends, and
                    // repeats every step from the start.
                    using (System.Data.SqlClient.SqlConnection sqlConnection = _sqlHelper.GetSqlConnection(_connectionString))
                    {
                        // A closing bracket in the name is doubled so it stays inside the
                        // bracketed identifier; a name a]b becomes USE [a]]b].
                        var t = string.Format(CultureInfo.InvariantCulture, "USE [{0}]\r\nGO", _databaseName.Replace("]", "]]"));
                        _sqlHelper.ExecuteSQLScript(t, sqlConnection);

                        // The steps share this connection and run in a fixed order, so each later
                        // step runs against whatever the earlier steps left in the database.
                        CreateInitialSchema(_updatePath, sqlConnection, _sqlExecuter, _sqlHelper);

                        CreateVersion(_updatePath, sqlConnection, _sqlExecuter, _sqlHelper);

                        CreateTables(_updatePath, sqlConnection, _sqlExecuter, _sqlHelper);

                        // Only functions and procedures receive the SKU.
                        CreateFunctions(_updatePath, _sku, sqlConnection, _sqlExecuter, _sqlHelper);

                        CreateProcedures(_updatePath, _sku, sqlConnection, _sqlExecuter, _sqlHelper);
                    }
                }
                catch (System.Data.SqlClient.SqlException e)
                {
                    // Trace with two tries: the first 904 leaves one try, notifies and waits 10
                    // seconds, then continue restarts the loop; a second 904 reaches zero and
                    // throws. Any other SQL error number throws at once.
                    if (e.Number == 904)
                    {
                        numberOfTries -= 1;
                        if (numberOfTries == 0)
                        {
                            throw new Exception(string.Format(CultureInfo.InvariantCulture, "DatabaseUpdateAction(): Failed to update database with error message: {0}", e.Message));
                        }

                        OnNotification(string.Format(CultureInfo.InvariantCulture, "DatabaseUpdateAction(): Failed to update database with error message: {0}, will retry", e.Message));
                        System.Threading.Thread.Sleep(10000);
                    }
                    else
                    {
                        // Wrapping keeps only the message, so callers see neither the SqlException
                        // nor its number.
                        throw new Exception(string.Format(CultureInfo.InvariantCulture, "DatabaseUpdateAction(): Failed to update database with error message: {0}", e.Message));
                    }
                    continue;
                }
                // Reached only after all steps succeed, ending the retry loop.
                break;
            }
        }

        public string Name { get { return "DatabaseUpdateAction"; } }

        #endregion

        #region Private

        /// <summary>
        /// Create Version info in database.
        /// </summary>
        /// <param name="rootPath"></param>
        /// <param name="sqlConnection"> </param>
        private void CreateVersion(string rootPath, System.Data.SqlClient.SqlConnection sqlConnection, ISqlScriptExecution sqlExecuter, ISqlExecuteHelper helper)
        {
            OnNotification("DatabaseUpdateAction(): Creating version info");

            var path = Path.Combine(rootPath, "Version");

            // SqlException is rethrown untouched so Update can still see error number 904 and
            // retry; any other failure is wrapped with the step label.
            try
            {
                sqlExecuter.CreateVersion(path, sqlConnection, helper);
            }
            catch (System.Data.SqlClient.SqlException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new Exception(string.Format(CultureInfo.InvariantCulture, "Failed to execute database sql statement {0} with message: {1}", "Version", e.Message));
            }
        }

        /// <summary>
        /// Create initial schema
        /// </summary>
        /// <param name="rootPath"></param>
        /// <param name="sqlConnection"> </param>
        private void CreateInitialSchema(string rootPath, System.Data.SqlClient.SqlConnection sqlConnection, ISqlScriptExecution sqlExecuter, ISqlExecuteHelper helper)
        {
            OnNotification("DatabaseUpdateAction(): Creating initial schema");

            var path = Path.Combine(rootPath, "CommonDbScripts");
            try
            {
                sqlExecuter.CreateInitialSchema(path, sqlConnection, helper);
            }
            catch (System.Data.SqlClient.SqlException)
            {
                // As in CreateVersion, SQL errors pass through unwrapped for the retry check.
                throw;
            }
            catch (Exception e)
            {
                throw new Exception(string.Format(CultureInfo.InvariantCulture, "Failed to execute database sql statement {0} with message: {1}", "CreateInitialSchema", e.Message));
            }
        }

        /// <summary>
        /// Create stored procedures
        /// </summary>
        /// <param name="rootPath"></param>
        /// <param name="sku"></param>
        /// <param name="sqlConnection"> </param>
        /// <param name="sqlExecution"> </param>
        /// <param name="helper"> </param>
        private void CreateProcedures(string rootPath, SKU sku, System.Data.SqlClient.SqlConnection sqlConnection, ISqlScriptExecution sqlExecution, ISqlExecuteHelper helper)
        {
            OnNotification("DatabaseUpdateAction(): Creating stored procedures");

            var path = Path.Combine(rootPath, "Procedures");

            // Unlike the version and schema steps, exceptions here are not wrapped, so they reach
            // Update as thrown.
            sqlExecution.CreateProcedures(path, sku, sqlConnection, helper);
        }

        /// <summary>
        /// Create functions
        /// </summary>
        /// <param name="rootPath"></param>
        /// <param name="sku"></param>
        /// <param name="sqlConnection"> </param>
        /// <param name="sqlExecution"> </param>
        /// <param name="helper"> </param>
        private void CreateFunctions(string rootPath, SKU sku, System.Data.SqlClient.SqlConnection sqlConnection, ISqlScriptExecution sqlExecution, ISqlExecuteHelper helper)
        {
            OnNotification("DatabaseUpdateAction(): Creating functions");

            var path = Path.Combine(rootPath, "Functions");

            sqlExecution.CreateFunctions(path, sku, sqlConnection, helper);
        }

        /// <summary>
        /// Create tables
        /// </summary>
        /// <param name="rootPath"></param>
        /// <param name="sqlConnection"> </param>
        private void CreateTables(string rootPath, System.Data.SqlClient.SqlConnection sqlConnection, ISqlScriptExecution sqlExecuter, ISqlExecuteHelper helper)
        {
            OnNotification("DatabaseUpdateAction(): Creating tables");

            var path = Path.Combine(rootPath, "Tables");

            // Exceptions propagate unwrapped, as with functions and procedures.
            sqlExecuter.CreateTables(path, sqlConnection, helper);
        }

        private void OnNotification(string message)
        {
            // The field initializer's empty handler means this never invokes a null delegate.
            UpdateNotification(this, new UpdateEventArgs(message));
        }

        #endregion
    }
}
