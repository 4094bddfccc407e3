/*
 * Reads the lookup lists used with alarms: event message texts, alarm message texts, and the
 * numeric codes with display names for alarm states and priorities. Each method opens its own
 * connection, runs one parameterless stored procedure and walks the result rows, so calls are
 * independent and may come in any order. EventMessages is lenient and only logs, returning
 * whatever it managed to read, which may be an empty list. The three public methods instead turn a
 * bad connection, a failing query or a bad row into an AlarmServiceFaultException, so their
 * callers get either a complete list or a fault.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Event.Server.WebService.Alarm;
using VideoOS.EventServer.Utils;
using EventMessages = VideoOS.EventServer.Events.Domain.EventMessages;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    public static class AlarmPropertiesHandler
    {
        /// <summary>
        /// Tag for the log entries written by Messages, States and Priorities.
        /// </summary>
        private const string TAG = "AlarmMessageHandler";
        /// <summary>
        /// Tag used only by EventMessages, so its log entries can be told apart from those of the
        /// alarm lookups.
        /// </summary>
        private const string EventTag = "EventMessageHandler";

        /// <summary>
        /// Returns the non-NULL Message values of [Central].[GetEventMessages] in row order. Errors
        /// raised inside its try blocks are logged and never rethrown, so callers must treat a
        /// short or empty result as possible.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "logging will do")]
        internal static IEnumerable<string> EventMessages()
        {
		    List<string> messages = new List<string>();
            using (SqlConnection connection = DBConnectionManager.OpenConnection())
            {
                // If the connection is Broken or Closed, the command is skipped and the empty list
                // is returned from the end of the using block, without any log entry.
                if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                {
                    using (SqlCommand command = new SqlCommand("[Central].[GetEventMessages]", connection))
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        try
                        {
                            using (SqlDataReader dataReader = command.ExecuteReader())
                            {
                                while (dataReader.Read())
                                {
                                    // A failure on one row, for example a missing Message column
                                    // or a non-string value, is logged and that row is skipped.
                                    // The loop keeps reading the remaining rows.
                                    try
                                    {
                                        if (!dataReader.IsDBNull(dataReader.GetOrdinal("Message")))
                                        {
                                            messages.Add(dataReader.GetString(dataReader.GetOrdinal("Message")));
                                        }
                                    }
                                    catch (Exception exception)
                                    {
                                        Log.Error(EventTag, "Reading event messages from database failed. Exception: " + exception.Message, exception);
                                    }
                                }
                            }
                            // Returning from inside the using blocks still disposes the reader,
                            // the command and the connection.
                            return messages;
                        }
                        catch (Exception exception)
                        {
                            // If the query itself fails, the error is logged. Execution then falls
                            // through to return the rows gathered so far, which may be none.
                            Log.Error(EventTag, "Reading event messages from database failed. Exception: " + exception.Message, exception);
                        }
                    }
                }
                return messages;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public static List<string> Messages()
        {
            List<string> messages = new List<string>();
            using (SqlConnection connection = DBConnectionManager.OpenConnection())
            {
                if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                {
                    SqlCommand command = new SqlCommand("[Central].[GetAlarmMessages]", connection);
                    command.CommandType = CommandType.StoredProcedure;

                    try
                    {
                        using (SqlDataReader dataReader = command.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                try
                                {
                                    if (!dataReader.IsDBNull(dataReader.GetOrdinal("Message")))
                                    {
                                        string s = dataReader.GetString(dataReader.GetOrdinal("Message"));
                                        if (s != null)
                                        {
                                            messages.Add(s);
                                        }
                                    }
                                }
                                catch (Exception exception)
                                {
                                    // A row error is logged and turned into a Read fault. The
                                    // outer catch recognizes that fault type and rethrows it
                                    // unchanged instead of wrapping it again.
                                    Log.Error(TAG, "Reading alarm messages from database failed. Exception: " + exception.Message);
                                    throw new AlarmServiceFaultException("Reading assigned to users", AlarmFaultType.Read);
                                }
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        // Only errors that are not already AlarmServiceFaultException, such as a
                        // failure in ExecuteReader, are logged here and wrapped as Read faults.
                        if (exception is AlarmServiceFaultException)
                        {
                            throw;
                        }
                        Log.Error(TAG, "Reading alarm messages from database failed. Exception: " + exception.Message);
                        throw new AlarmServiceFaultException("Reading alarm messages failed", AlarmFaultType.Read);
                    }
                }
                else
                {
                    // A Broken or Closed connection is reported as a DbConnection fault, not as an
                    // empty result.
                    throw new AlarmServiceFaultException("Database connection fault", AlarmFaultType.DbConnection);
                }
            }
            return messages;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public static Collection<Tuple<int, string>> States()
        {
            Collection<Tuple<int, string>> states = new Collection<Tuple<int, string>>();
            using (SqlConnection connection = DBConnectionManager.OpenConnection())
            {
                if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                {
                    SqlCommand command = new SqlCommand("[Central].[GetAlarmStates]", connection);
                    command.CommandType = CommandType.StoredProcedure;
                    try
                    {
                        using (SqlDataReader dataReader = command.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                try
                                {
                                    // -1 marks a NULL State column. Because of the mask below, a
                                    // stored value can never come out as -1.
                                    int id = -1;
                                    if (!dataReader.IsDBNull(dataReader.GetOrdinal("State")))
                                    {
                                        // GetInt16 requires a smallint column; any other column
                                        // type throws and ends in a Read fault. The mask keeps the
                                        // low 16 bits as an unsigned value, so every stored code
                                        // maps into 0..65535. For example, 5 stays 5, -1 becomes
                                        // 65535 and -2 becomes 65534.
                                        id = dataReader.GetInt16(dataReader.GetOrdinal("State")) & 0xFFFF;
                                    }
                                    string name = null;
                                    if (!dataReader.IsDBNull(dataReader.GetOrdinal("StateName")))
                                    {
                                        name = dataReader.GetString(dataReader.GetOrdinal("StateName"));
                                    }
                                    // The tuple is added even when both columns were NULL, which
                                    // gives (-1, null).
                                    states.Add(new Tuple<int, string>(id, name));
                                }
                                catch (Exception exception)
                                {
                                    // Any row failure ends the whole read by throwing, so rows
                                    // already collected are not returned.
                                    Log.Error(TAG, "Reading alarm states from database failed. Exception: " + exception.Message);
                                    throw new AlarmServiceFaultException("Reading assigned to users", AlarmFaultType.Read);
                                }
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        if (exception is AlarmServiceFaultException)
                        {
                            throw;
                        }
                        Log.Error(TAG, "Reading alarm states from database failed. Exception: " + exception.Message);
                        throw new AlarmServiceFaultException("Reading alarm messages failed", AlarmFaultType.Read);
                    }
                }
                else
                {
                    throw new AlarmServiceFaultException("Database connection fault", AlarmFaultType.DbConnection);
                }
            }
            return states;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public static Collection<Tuple<int, string>> Priorities()
        {
            Collection<Tuple<int, string>> priorities = new Collection<Tuple<int, string>>();
            using (SqlConnection connection = DBConnectionManager.OpenConnection())
            {
                if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                {
                    SqlCommand command = new SqlCommand("[Central].[GetAlarmPriorities]", connection);
                    command.CommandType = CommandType.StoredProcedure;
                    try
                    {
                        using (SqlDataReader dataReader = command.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                try
                                {
                                    // As in States, -1 stands for a NULL Priority column.
                                    int id = -1;
                                    if (!dataReader.IsDBNull(dataReader.GetOrdinal("Priority")))
                                    {
                                        // Uses the same unsigned 16-bit mask as States: a stored
                                        // priority of 10 gives 10, and a stored -10 gives 65526.
                                        id = dataReader.GetInt16(dataReader.GetOrdinal("Priority")) & 0xFFFF;
                                    }
                                    string name = null;
                                    if (!dataReader.IsDBNull(dataReader.GetOrdinal("PriorityName")))
                                    {
                                        name = dataReader.GetString(dataReader.GetOrdinal("PriorityName"));
                                    }
                                    priorities.Add(new Tuple<int, string>(id, name));
                                }
                                catch (Exception exception)
                                {
                                    Log.Error(TAG, "Reading alarm priorities from database failed. Exception: " + exception.Message);
                                    throw new AlarmServiceFaultException("Reading assigned to users", AlarmFaultType.Read);
                                }
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        // Faults raised per row pass through unchanged. Any other error is logged
                        // and wrapped as a Read fault.
                        if (exception is AlarmServiceFaultException)
                        {
                            throw;
                        }
                        Log.Error(TAG, "Reading alarm prioriteis from database failed. Exception: " + exception.Message);
                        throw new AlarmServiceFaultException("Reading alarm messages failed", AlarmFaultType.Read);
                    }
                }
                else
                {
                    // A Broken or Closed connection is a DbConnection fault, as in the other
                    // public lookups.
                    throw new AlarmServiceFaultException("Database connection fault", AlarmFaultType.DbConnection);
                }
            }
            return priorities;
        }
    }
}
