/*
 * Keeps long values keyed by id and AlarmStatusType in Central.STATUS, so they can be read back
 * after a restart. Every method runs its SQL through the connection manager's retryable execution.
 * The id and display name are passed as NVarChar parameters, while the status type and value are
 * formatted into the SQL text as invariant-culture integer literals. Write failures are logged and
 * swallowed, and ReadStatus turns any failure into 0. SaveStatus is an upsert: it selects first,
 * then either updates or inserts.
 */
using System;
using System.Data;
using System.Globalization;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.Utilities.Database;

namespace VideoOS.EventServer.Alarms.Infrastructure.Repository
{
    /// <summary>
    /// Class for storing in-memory state that is meant to survive service restart.
    /// </summary>
    public sealed class StatusRepository : IStatusRepository
    {
        /// <summary>
        /// Serializes SaveStatus's select-then-write on this instance, so two concurrent calls
        /// cannot both find no row and both insert. No other method takes it.
        /// </summary>
        private readonly object _lock = new object();

        private static DatabaseParameter CreateTextParameter(string name, string value)
        {
            var parameter = new DatabaseParameter(name, SqlDbType.NVarChar, -1);
            // A null id or display name is sent as an empty string instead of a database null.
            parameter.Value = value ?? string.Empty;
            return parameter;
        }

        public void SaveStatus(string id, AlarmStatusType statusType, string displayName, long value)
        {
            string cmd;
            try
            {
                // The id stands in for a missing display name. Single quotes become spaces, so
                // "Door's" is stored as "Door s". The display name is used only when a row is
                // inserted.
                if (displayName == null) 
                    displayName = id;

                displayName = displayName.Replace('\'', ' ');
                cmd = "SELECT value FROM Central.STATUS where id=@id AND statustype=" +
                      ((int) statusType).ToString(CultureInfo.InvariantCulture);
                // The lambda reassigns the captured cmd and may run again on retry. Keeping the
                // select text separately makes every attempt start with the select.
                var selectCmd = cmd;

                DBConnectionManager.SqlConnectionManager.ExecuteRetryable(sqlConnection =>
                {
                    lock (_lock)
                    {
                        bool row;
                        using (var oleDbCmd = sqlConnection.CreateCommand(selectCmd))
                        {
                            oleDbCmd.AddParameters(new[] { CreateTextParameter("@id", id) });
                            using (var oleDbReader = oleDbCmd.ExecuteReader())
                            {
                                // In this case nothing is written and nothing is logged.
                                if (oleDbReader == null)
                                    return; // Gracefully handles long-connections disconnects

                                // Only whether a row exists matters here; the stored value is not
                                // read.
                                row = oleDbReader.Read();
                            }
                        }

                        // The update changes only value and leaves the stored display name as it
                        // was.
                        if (row)
                        {
                            // Update row
                            cmd = "UPDATE Central.STATUS SET value=" + value.ToString(CultureInfo.InvariantCulture) + " WHERE id=@id AND statustype=" +
                                 ((int) statusType).ToString(CultureInfo.InvariantCulture);
                            using (var oleDbCmd2 = sqlConnection.CreateCommand(cmd))
                            {
                                oleDbCmd2.AddParameters(new[] { CreateTextParameter("@id", id) });
                                oleDbCmd2.ExecuteNonQuery();
                            }
                        }
                        else
                        {
                            // Create
                            cmd = string.Format(CultureInfo.InvariantCulture, "INSERT into Central.STATUS (id,displayname,statustype,value) VALUES (@id,@displayname,{0},{1})",
                                (int) statusType, value);
                            using (var oleDbCmd2 = sqlConnection.CreateCommand(cmd))
                            {
                                oleDbCmd2.AddParameters(new[] { CreateTextParameter("@id", id), CreateTextParameter("@displayname", displayName) });
                                oleDbCmd2.ExecuteNonQuery();
                            }
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // Callers get no sign of the failure beyond this log entry.
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Failed to save status with message: {0}", ex.Message), ex);
            }
        }

        /// <summary>
        /// Parameters come from a factory that is called inside the retried lambda, so each attempt
        /// attaches newly built parameter objects to its new command.
        /// </summary>
        private void ExecuteCommand(string cmd, Func<DatabaseParameter[]> createParameters)
        {
            try
            {
                DBConnectionManager.SqlConnectionManager.ExecuteRetryable(sqlConnection =>
                {
                    using (var oleDbCmd = sqlConnection.CreateCommand(cmd))
                    {
                        oleDbCmd.AddParameters(createParameters());
                        oleDbCmd.ExecuteNonQuery();
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Failed to execute database command with message: {0}", ex.Message), ex);
            }
        }

        /// <summary>
        /// Inserts without checking for an existing row. Unlike SaveStatus, a null display name is
        /// not replaced by the id, and quotes are not stripped.
        /// </summary>
        public void StoreStatus(string id, AlarmStatusType statusType, string displayName, long value)
        {
            var cmd = string.Format(CultureInfo.InvariantCulture, "INSERT into Central.STATUS (id,displayname,statustype,value) VALUES (@id,@displayname,{0},{1})",
                (int) statusType, value);
            ExecuteCommand(cmd, () => new[] { CreateTextParameter("@id", id), CreateTextParameter("@displayname", displayName) });
        }

        /// <summary>
        /// Removes only the row for this id and status type. The overload below removes every
        /// status type for the id.
        /// </summary>
        public void DeleteStatus(string id, AlarmStatusType statusType)
        {
            var cmd = "DELETE FROM Central.STATUS WHERE id=@id AND statustype=" +
                         ((int) statusType).ToString(CultureInfo.InvariantCulture);
            ExecuteCommand(cmd, () => new[] { CreateTextParameter("@id", id) });
        }

        public void DeleteStatus(string id)
        {
            var cmd = "DELETE FROM Central.STATUS WHERE id=@id ";
            ExecuteCommand(cmd, () => new[] { CreateTextParameter("@id", id) });
        }

        /// <summary>
        /// Updates an existing row only. If no row matches, nothing changes and nothing is created.
        /// </summary>
        public void UpdateStatus(string id, AlarmStatusType statusType,
            long value)
        {
            var cmd = "UPDATE Central.STATUS SET value=" + value.ToString(CultureInfo.InvariantCulture) + " WHERE id=@id AND statustype=" +
                      ((int) statusType).ToString(CultureInfo.InvariantCulture);
            ExecuteCommand(cmd, () => new[] { CreateTextParameter("@id", id) });
        }

        public long ReadStatus(string id, AlarmStatusType statusType)
        {
            try
            {
                // Returns 0 for a null reader, for no matching row and for any exception, so a
                // stored 0 cannot be told apart from a missing or failed read.
                return DBConnectionManager.SqlConnectionManager.ExecuteRetryable(sqlConnection =>
                {
                    var cmd = "SELECT value FROM Central.STATUS where id=@id AND statustype=" +
                          ((int) statusType).ToString(CultureInfo.InvariantCulture);

                    using (var oleDbCmd = sqlConnection.CreateCommand(cmd))
                    {
                        oleDbCmd.AddParameters(new[] { CreateTextParameter("@id", id) });
                        using (var oleDbReader = oleDbCmd.ExecuteReader())
                        {
                            long value = 0;

                            if (oleDbReader == null)
                                return 0;

                            if (oleDbReader.Read())
                            {
                                // If the column cannot be read as Int64, the call throws, and the
                                // catch below turns that into 0.
                                value = oleDbReader.GetInt64(0);
                            }

                            return value;
                        }
                    }
                });
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
