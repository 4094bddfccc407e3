/*
 * Runs SQL script text against the database by splitting it into batches at lines that are exactly
 * "GO" and running each batch through PerformDatabaseQuery. Each batch gets a new
 * SqlConnectionManager, its own connection and its own transaction, so a failed batch rolls back
 * alone while earlier batches stay committed. Connection info is resolved once and then cached in
 * a static field shared by every later call.
 */
using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using VideoOS.Utilities.Database;

namespace Calbevia.Patch.Bootstrapper.ManagedApplication
{
    public static class DatabaseAccessor
    {
        private enum AvailableService
        {
            ManagementServer,
            EventServer
        }

        private static IDatabaseConnectionInfo _databaseConnectionInfo;

        static DatabaseAccessor()
        {
        }

        public static IDatabaseConnectionInfo AcquireConnectionInfo(string service)
        {
            // Once the field is set, the service argument is ignored and the cached info is
            // returned for any name.
            if (_databaseConnectionInfo == null)
            {
                // This is a case-sensitive comparison with the enum name, and only
                // "ManagementServer" creates the info. Any other name, "EventServer" included,
                // returns null while nothing is cached yet.
                if (service.Equals(AvailableService.ManagementServer.ToString()))
                {
                    _databaseConnectionInfo = new DatabaseConnectionInfoFromStorage(SqlConnectionServerType.ManagementServer);
                    if (_databaseConnectionInfo == null)
                    {
                        throw new ApplicationException(
                            "The connection information cannot be read. Key = " + "Software\\VideoOS\\Server\\Common\\ConnectionString");
                    }
                    else
                    {
                        Trace.WriteLine("[MS Database Hotfixes]: Connection string accquired.");
                    }
                }
            }

            return _databaseConnectionInfo;
        }

        public static SqlConnectionManager CreateSqlConnectionManager(string service)
        {
            return new SqlConnectionManager(AcquireConnectionInfo(service), null);
        }

        private static void PerformDatabaseQuery(SqlConnectionManager connectionManager, string query, string fileName)
        {
            using (DatabaseConnection connection = connectionManager.GetSqlConnection())
            using (DatabaseTransaction transaction = connection.BeginTransaction())
            using (DatabaseCommand databaseCommand = connection.CreateCommand(query))
            {
                databaseCommand.CommandTimeout = 0;
                // Failures are logged and rolled back but not rethrown, so the caller goes on to
                // the next batch without learning of the error.
                try
                {
                    Trace.WriteLine($"[MS Database Hotfixes]: Performing from {fileName} the following query -----{query}-----");
                    databaseCommand.ExecuteNonQuery();
                    transaction.Commit();
                }
                catch (Exception exception)
                {
                    Trace.WriteLine($"[MS Database Hotfixes]: The query failed and a rollback will be performed.{exception}");
                    transaction.Rollback();
                }
            }
        }

        /// <summary>
        /// For example, the lines "A", "GO", "B" run "A\r\n" at the GO line and "B\r\n" after the
        /// loop. Only an exact, case-sensitive "GO" splits the script, so "go" or " GO" stays
        /// inside the batch text. Two GO lines in a row send an empty batch.
        /// </summary>
        public static void BuildDatabaseQuery(StreamReader textStreamReader, string service, string fileName)
        {
            string query = string.Empty;
            while (textStreamReader.Peek() >= 0)
            {
                string lineOfText = textStreamReader.ReadLine();

                if (lineOfText == "GO")
                {
                    PerformDatabaseQuery(CreateSqlConnectionManager(service), query, fileName);
                    query = string.Empty;
                    continue;
                }
                query += lineOfText;
                query += "\r\n";
            }

            // Text after the last GO still runs, while a remainder that is only whitespace is
            // skipped.
            if (!string.IsNullOrWhiteSpace(query))
            {
                PerformDatabaseQuery(CreateSqlConnectionManager(service), query, fileName);
            }
        }
    }
}
