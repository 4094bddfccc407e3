/*
 * Runs the steps of alarm clean-up against the database, each through its own stored procedure on
 * its own connection. One call marks alarms for deletion using two age thresholds, one for closed
 * alarms and one for alarms in any other state. Another call counts the marked alarms, and a third
 * deletes them and returns the deleted lines. The class holds no state, so any order between these
 * calls is left to the caller. Every failure that is not already an alarm service fault is logged
 * and rethrown as an AlarmServiceFaultException.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using VideoOS.Event.Server.Alarm;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Event.Server.WebService.Alarm;
using FetchSession = VideoOS.Event.Server.Alarm.FetchSession;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    /// <summary>
    /// Has only an empty constructor and no fields, so any instance behaves the same as any other.
    /// </summary>
    public class AlarmCleanUpHandler
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public AlarmCleanUpHandler()
        {
        }

        /// <summary>
        /// Get count of alarms to be deleted.
        /// </summary>
        /// <returns>Int, nr of alarms to be deleted.</returns>
        public int GetToBeDeleted()
        {
            using (var connection = VideoOS.EventServer.Utils.DBConnectionManager.OpenConnection())
            {
                if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
                    throw new AlarmServiceFaultException("Database Connection fault", AlarmFaultType.DbConnection);

                var cmd = new SqlCommand("[Central].[GetAlarmsToBeDeleted]", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                var parameters = new[] { new SqlParameter("alarmsToBeDelete", SqlDbType.Int) };
                parameters[0].Direction = ParameterDirection.Output;
                cmd.Parameters.AddRange(parameters);

                try
                {
                    // The reader is opened and closed without reading any rows because SQL Server
                    // output parameters are only filled in once the reader is closed; reading the
                    // value earlier would not give the count.
                    using (cmd.ExecuteReader())
                    {
                    }
                    {
                        // If the procedure leaves the output parameter as DBNull, this cast
                        // throws, and the catch below turns that into a fault.
                        return (int)parameters[0].Value;
                    }
                }
                catch (Exception ex)
                {
                    if (ex is AlarmServiceFaultException)
                        throw;

                    Log.Error("AlarmCleanUpHandler", "Failed to get count of alarms to be deleted in database. Exception: " + ex.Message);
                    throw new AlarmServiceFaultException("Failed to get count of alarms to be deleted in database.", AlarmFaultType.DbWrite);
                }
            }
        }

        /// <summary>
        /// Set alarms to be deleted.
        /// </summary>
        /// <param name="deleteTimeOther">Time used as threshold to delete alarms in other state than closed.</param>
        /// <param name="deleteTimeClosed">Time used as threshold to delete alarms in closed state.</param>
        /// <returns>Number of alarms to be deleted.</returns>
        public int SetToBeDeleted(DateTime deleteTimeOther, DateTime deleteTimeClosed)
        {
            using (var connection = VideoOS.EventServer.Utils.DBConnectionManager.OpenConnection())
            {
                if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
                    throw new AlarmServiceFaultException("Database Connection fault", AlarmFaultType.DbConnection);

                var cmd = new SqlCommand("[Central].[SetAlarmsToBeDeleted]", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                //Possibly adjust timeout since we are updating possibly 
                cmd.CommandTimeout = 120;
                // The third parameter is output-only and receives the number of alarms marked.
                var parameters = new[] { new SqlParameter("deleteTimeOther", SqlDbType.DateTime),
                                         new SqlParameter("deleteTimeClosed", SqlDbType.DateTime),
                                         new SqlParameter("alarmsToDelete", SqlDbType.Int) };

                // SQL datetime cannot hold dates earlier than SqlDateTime.MinValue, so an earlier
                // threshold such as DateTime.MinValue is raised to that floor instead of failing
                // with an out-of-range error.
                parameters[0].Value = deleteTimeOther < (DateTime)SqlDateTime.MinValue ? (DateTime)SqlDateTime.MinValue : deleteTimeOther;
                parameters[1].Value = deleteTimeClosed < (DateTime)SqlDateTime.MinValue ? (DateTime)SqlDateTime.MinValue : deleteTimeClosed;
                parameters[2].Direction = ParameterDirection.Output;
                cmd.Parameters.AddRange(parameters);

                try
                {
                    // As in GetToBeDeleted, the output count can only be read after this empty
                    // reader block has closed the reader.
                    using (cmd.ExecuteReader())
                    {
                    }
                    {
                        return (int)parameters[2].Value;
                    }
                }
                catch (Exception ex)
                {
                    if (ex is AlarmServiceFaultException)
                        throw;

                    Log.Error("AlarmCleanUpHandler", "Failed to set alarms to be deleted in database. Exception: " + ex.Message);
                    throw new AlarmServiceFaultException("Failed to set alarms to be deleted in database.", AlarmFaultType.DbWrite);
                }
            }
        }

        /// <summary>
        /// Clean up in db on alarms to be deleted.
        /// </summary>
        /// <returns>List of deleted alarm lines.</returns>
        public System.Collections.Generic.List<FetchSession.UpdatedAlarmLine> CleanUp()
        {
            // The list is created before the connection so that a procedure returning no rows
            // yields an empty list, not null.
            var lines = new System.Collections.Generic.List<FetchSession.UpdatedAlarmLine>();
            using (var connection = VideoOS.EventServer.Utils.DBConnectionManager.OpenConnection())
            {
                if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
                    throw new AlarmServiceFaultException("Database Connection fault", AlarmFaultType.DbConnection);

                var cmd = new SqlCommand("[Central].[DeleteAlarms]", connection);
                cmd.CommandType = CommandType.StoredProcedure;

                try
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            try
                            {
                                // true marks each line as deleted, in contrast to the false used
                                // for auto-closed lines.
                                lines.Add(new FetchSession.UpdatedAlarmLine(AlarmHandlerHelper.ReadAlarmLine(reader), true));
                            }
                            catch (Exception ex)
                            {
                                // A row that cannot be read aborts the whole call with a Read
                                // fault, and lines already collected are not returned.
                                Log.Error("AlarmCleanUpHandler", "Failed to read deleted alarm ids from database. Exception: " + ex.Message);
                                throw new AlarmServiceFaultException("Failed to read deleted alarm", AlarmFaultType.Read);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The Read fault from the row catch passes through here unchanged instead of
                    // being rewrapped as DbRead.
                    if (ex is AlarmServiceFaultException)
                        throw;

                    Log.Error("AlarmCleanUpHandler", "Failed to read deleted alarm lines from database. Exception: " + ex.Message);
                    throw new AlarmServiceFaultException("Failed to read deleted alarm", AlarmFaultType.DbRead);
                }
            }
            return lines;
        }
    }
}
