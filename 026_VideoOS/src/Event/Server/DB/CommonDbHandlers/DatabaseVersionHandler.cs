/*
 * Reads the database version by opening a connection through DBConnectionManager and running the
 * [Central].[Version_Get] stored procedure. The result is the first column of the first row
 * returned. Once the connection is open, each failure returns an empty string instead of throwing,
 * so callers must treat empty as "version unknown". The failures are an unusable connection, an
 * exception while running the command, or a result with no rows. The first two are logged.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.EventServer.Utils;

namespace VideoOS.Event.Server.DB.CommonDbHandlers
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    /// <summary>
    /// Retrieve database version
    /// </summary>
    public static class DatabaseVersionHandler
    {
        /// <summary>
        /// Retrieve database version
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static string RetrieveDatabaseVersion()
        {
            using (var conn = DBConnectionManager.OpenConnection())
            {
                // This check sits outside the try block. An open but unusable connection is
                // reported with its own log message and never reaches the command.
                if (conn.State == ConnectionState.Broken || conn.State == ConnectionState.Closed)
                {
                    Log.Error("ConfigurationHandler", string.Format(System.Globalization.CultureInfo.InvariantCulture,"Database connection fault when getting Database version."));
                    return string.Empty;
                }
                try
                {
                    using (SqlCommand cmd = new SqlCommand("[Central].[Version_Get]", conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.HasRows)
                            {
                                // The loop returns on the first row, so any further rows and
                                // columns are ignored. If column 0 is not a string or is NULL,
                                // GetString throws, and the catch below turns that into an empty
                                // result.
                                while (reader.Read())
                                {
                                    string databaseVersion = reader.GetString(0);

                                    return databaseVersion;
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Error("ConfigurationHandler", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Failed to get Database version: {0}", e.Message));
                    return string.Empty;
                }

                // Reached only when the procedure returns no rows.
                return string.Empty;
            }
        }
    }
}
