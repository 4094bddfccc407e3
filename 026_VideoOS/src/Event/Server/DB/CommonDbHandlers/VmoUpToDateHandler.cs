/*
 * Reads and writes a boolean up-to-date flag for one id in the central database through two stored
 * procedures, each run inside the shared connection manager's ExecuteRetryable with a 120-second
 * command timeout. The read is forgiving: a missing row, a NULL flag or any exception all yield
 * false, so callers cannot tell "not up to date" from a failed read. The write is strict: failures
 * are logged and surfaced as an AlarmServiceFaultException that names the id.
 */
using System;
using System.Data;
using System.Globalization;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.Utilities.Database;

namespace VideoOS.Event.Server.DB.CommonDbHandlers
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    public class VmoUpToDateHandler
    {
        /// <summary>
        /// ADO.NET CommandTimeout is in seconds, so each command may run for up to two minutes
        /// before it times out.
        /// </summary>
        private const Int32 DEFAULT_DATABASE_TIMEOUT = 120;

        /// <summary>
        /// Virtual, like SetVmoUpToDate, so a subclass can replace the database access.
        /// </summary>
        public virtual bool GetVmoUpToDate(Guid id)
        {
            try
            {
                return DBConnectionManager.SqlConnectionManager.ExecuteRetryable((connection) =>
                {
                    using (var command = connection.CreateCommand("[Central].[GetVmoUpToDateFlag]"))
                    {
                        command.CommandTimeout = DEFAULT_DATABASE_TIMEOUT;
                        command.CommandType = CommandType.StoredProcedure;
                        command.AddParameter("@id", SqlDbType.UniqueIdentifier, id);

                        using (var reader = command.ExecuteReader())
                        {
                            // The NULL check is needed because GetBoolean throws on a DBNull
                            // value. Only the first row is read, and any further rows are ignored.
                            if (reader.Read() && !reader.IsDBNull(reader.GetOrdinal("UpToDate")))
                            {
                                return reader.GetBoolean(reader.GetOrdinal("UpToDate"));
                            }
                        }
                    }

                    // Reached when the procedure returns no rows or the column is NULL.
                    return false;
                });
            }
            catch (Exception e)
            {
                Log.Error(nameof(VmoUpToDateHandler), "Failed to read VMO up-to-date flag from database. Exception: " + e.Message);
            }

            // Reached only after an exception was caught and logged, so the error is swallowed
            // here.
            return false;
        }

        public virtual void SetVmoUpToDate(Guid id, bool upToDate)
        {
            try
            {
                DBConnectionManager.SqlConnectionManager.ExecuteRetryable((connection) =>
                {
                    using (var command = connection.CreateCommand("[Central].[SetVmoUpToDateFlag]"))
                    {
                        command.CommandTimeout = DEFAULT_DATABASE_TIMEOUT;
                        command.CommandType = CommandType.StoredProcedure;
                        command.AddParameters(new DatabaseParameter("@id", SqlDbType.UniqueIdentifier) { Value = id },
                                              new DatabaseParameter("@upToDate", SqlDbType.Bit) { Value = upToDate }
                                              );
                        command.ExecuteNonQuery();
                    }
                });
            }
            catch (Exception e)
            {
                Log.Error(nameof(VmoUpToDateHandler), "Failed to write VMO up-to-date flag to database. Exception: " + e.Message);
                // The fault message is formatted with the invariant culture and includes the id,
                // while the original exception text goes only to the log.
                throw new AlarmServiceFaultException(String.Format(CultureInfo.InvariantCulture, "Failed to write VMO up-to-date flag to database for plugin = {0}", id.ToString()), AlarmFaultType.Unknown);
            }
        }
    }
}
