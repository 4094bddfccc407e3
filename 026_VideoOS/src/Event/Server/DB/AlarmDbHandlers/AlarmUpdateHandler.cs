/*
 * Stores and reads alarm update history in SQL Server through stored procedures in the Central
 * schema. The two read methods run the same procedure for one alarm: one spreads each row into
 * separate key/value AlarmUpdate entries, the other turns each row into one AlarmHistory record.
 * The instance Write takes a batch of key/value updates and applies them in one transaction. It
 * reuses a single SqlCommand, and Execute sends each update by its key to a method that sets the
 * procedure name and parameters. That method then reads back the changed alarm line and, for state
 * keys, a statistic update. The static Write overloads each run one procedure, for one alarm or
 * for several alarms matched by an object id. Each public method opens its own connection, and a
 * failure in its database work is logged and rethrown as an AlarmServiceFaultException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using VideoOS.Event.Server.Alarm;
using VideoOS.Event.Server.Alarm.FetchSession;
using VideoOS.Event.Server.Utils;
using VideoOS.Event.Server.WebService.Alarm;
using VideoOS.EventServer.Utils;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    using Loggers = VideoOS.Event.Server.Utils.Loggers;
    /// <summary>
    /// Alarm Updates handler operations
    /// </summary>
    public class AlarmUpdateHandler
    {
        /// <summary>
        /// The alarm data settings manager
        /// </summary>
        private readonly AlarmDataSettingsManager _alarmDataSettingsManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmUpdateHandler"/> class.
        /// </summary>
        /// <param name="alarmDataSettingsManager">The alarm data settings manager.</param>
        public AlarmUpdateHandler(AlarmDataSettingsManager alarmDataSettingsManager)
        {
            // Only the State and Priority update keys read this manager, to turn a Guid into a
            // number and a display name.
            _alarmDataSettingsManager = alarmDataSettingsManager;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmUpdateHandler"/> class.
        /// </summary>
        public AlarmUpdateHandler()
        {
        }

        /// <summary>
        /// Read alarm update
        /// </summary>
        /// <param name="id">Alarm</param>
        /// <returns>Alarm updates</returns>
        public static AlarmUpdate[] ReadUpdates(Guid id)
        {
            // Entries are added in reader row order. Within a row they follow a fixed order:
            // Comment, StateInt, StateName, PriorityInt, PriorityName, AssignedTo, ReasonCode. One
            // row can therefore yield from zero to seven entries.
            var list = new List<AlarmUpdate>();

            using (var conn = DBConnectionManager.OpenConnection())
            {
                // This check sits outside the try, so a closed or broken connection gives a
                // DbConnection fault rather than DbRead, and nothing is logged.
                if (conn.State == ConnectionState.Broken || conn.State == ConnectionState.Closed)
                {
                    throw new AlarmServiceFaultException("Database Connection fault", AlarmFaultType.DbConnection);
                }

                // Read runs the same procedure, so both views come from the same rows. The Guid
                // goes in as its default 36-character hyphenated string, which fits the
                // 40-character NVarChar parameter.
                var cmd = new SqlCommand("[Central].[GetAlarmUpdate]", conn) { CommandType = CommandType.StoredProcedure };
                var paramList = new[] { new SqlParameter("@id", SqlDbType.NVarChar, 40) };
                paramList[0].Value = id.ToString();
                cmd.Parameters.AddRange(paramList);

                // Every failure in executing or reading lands in the catch below. That includes a
                // missing column, since GetOrdinal throws for an unknown name.
                try
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string author = null;
                            // The timestamp is read with no null check, so the column must be
                            // non-null; a NULL makes the read fail and surfaces as the DbRead
                            // fault.
                            var timestampStamp = reader.GetDateTime(reader.GetOrdinal("_Timestamp"));
                            // SpecifyKind only relabels the value and does not shift the clock, so
                            // stored times are taken to be UTC already. This matches the
                            // ToUniversalTime conversion in the static Write overloads.
                            timestampStamp = DateTime.SpecifyKind(timestampStamp, DateTimeKind.Utc);
                            // The author belongs to the whole row and is stamped on every entry
                            // made from it. It stays null when the column is NULL.
                            if (!reader.IsDBNull(reader.GetOrdinal("_Author")))
                                author = reader.GetString(reader.GetOrdinal("_Author"));
                            if (!reader.IsDBNull(reader.GetOrdinal("_Text")))
                            {
                                var comment = reader.GetString(reader.GetOrdinal("_Text"));
                                // Both NULL and empty text yield no Comment entry.
                                if (!String.IsNullOrEmpty(comment))
                                {
                                    // The key strings built here are the same ones Execute
                                    // dispatches on, so these entries can be passed back into the
                                    // batch Write.
                                    var alarmUpdate = new AlarmUpdate("Comment", comment, timestampStamp, author);

                                    list.Add(alarmUpdate);
                                }
                            }
                            if (!reader.IsDBNull(reader.GetOrdinal("_State")))
                            {
                                var state = reader.GetInt16(reader.GetOrdinal("_State"));
                                // Negative numbers such as -1 produce no StateInt entry, while 0
                                // and above do. A row whose only change is a comment still has no
                                // state entry.
                                if (state > -1)
                                {
                                    // The invariant culture always formats the number as plain
                                    // digits, for example 3 becomes "3". UpdateStateInt sends that
                                    // string straight into a SmallInt parameter.
                                    var alarmUpdate = new AlarmUpdate("StateInt", state.ToString(CultureInfo.InvariantCulture), timestampStamp, author);

                                    list.Add(alarmUpdate);
                                }

                            }
                            if (!reader.IsDBNull(reader.GetOrdinal("_StateName")))
                            {
                                var stateName = reader.GetString(reader.GetOrdinal("_StateName"));
                                if (!String.IsNullOrEmpty(stateName))
                                {
                                    var alarmUpdate = new AlarmUpdate("StateName", stateName, timestampStamp, author);

                                    list.Add(alarmUpdate);
                                }
                            }
                            if (!reader.IsDBNull(reader.GetOrdinal("_Priority")))
                            {
                                var priority = reader.GetInt16(reader.GetOrdinal("_Priority"));
                                // Same rule as for state: a priority of -1 yields no entry, and 0
                                // or higher does.
                                if (priority > -1)
                                {
                                    var alarmUpdate = new AlarmUpdate("PriorityInt", priority.ToString(CultureInfo.InvariantCulture), timestampStamp, author);

                                    list.Add(alarmUpdate);
                                }
                            }
                            if (!reader.IsDBNull(reader.GetOrdinal("_PriorityName")))
                            {
                                var priorityName = reader.GetString(reader.GetOrdinal("_PriorityName"));
                                if (!String.IsNullOrEmpty(priorityName))
                                {
                                    var alarmUpdate = new AlarmUpdate("PriorityName", priorityName, timestampStamp, author);

                                    list.Add(alarmUpdate);
                                }
                            }
                            if (!reader.IsDBNull(reader.GetOrdinal("_AssignedTo")))
                            {
                                var assignedTo = reader.GetString(reader.GetOrdinal("_AssignedTo"));
                                if (!String.IsNullOrEmpty(assignedTo))
                                {
                                    var alarmUpdate = new AlarmUpdate("AssignedTo", assignedTo, timestampStamp, author);

                                    list.Add(alarmUpdate);
                                }
                            }
                            if (!reader.IsDBNull(reader.GetOrdinal("_ReasonCode")))
                            {
                                var reasonCode = reader.GetString(reader.GetOrdinal("_ReasonCode"));
                                if (!String.IsNullOrEmpty(reasonCode))
                                {
                                    var alarmUpdate = new AlarmUpdate("ReasonCode", reasonCode, timestampStamp, author);

                                    list.Add(alarmUpdate);
                                }
                            }
                        }
                    }
                }
                catch (Exception err)
                {
                    // Only the exception message is logged. The caller gets a generic DbRead fault
                    // without the original exception.
                    Loggers.Log.Error("SqlManager", "Failed to read alarm update in database id = " + id + ". Exception: " + err.Message);
                    throw new AlarmServiceFaultException("Reading alarm update failed", AlarmFaultType.DbRead);
                }
            }

            // No rows give an empty array, not null.
            return list.ToArray();
        }

        /// <summary>
        /// Read alarm history
        /// </summary>
        /// <param name="id">Alarm</param>
        /// <returns>Alarm history</returns>
        public AlarmHistory[] Read(Guid id)
        {
            // Unlike ReadUpdates, each row yields exactly one AlarmHistory whatever its columns
            // hold. A NULL state or priority becomes 0 here rather than being skipped, so a stored
            // 0 and a missing value look the same.
            var list = new List<AlarmHistory>();

            using (var conn = DBConnectionManager.OpenConnection())
            {
                // As in ReadUpdates, a bad connection state throws DbConnection before the try,
                // without logging.
                if (conn.State == ConnectionState.Broken || conn.State == ConnectionState.Closed)
                {
                    throw new AlarmServiceFaultException("Database Connection fault", AlarmFaultType.DbConnection);
                }

                var cmd = new SqlCommand("[Central].[GetAlarmUpdate]", conn) { CommandType = CommandType.StoredProcedure };
                var paramList = new[] { new SqlParameter("@id", SqlDbType.NVarChar, 40) };
                paramList[0].Value = id.ToString();
                cmd.Parameters.AddRange(paramList);

                try
                {
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // A NULL _Text leaves the history text null.
                            string text = null;
                            if (!reader.IsDBNull(reader.GetOrdinal("_Text")))
                                text = reader.GetString(reader.GetOrdinal("_Text"));
                            var seq = reader.GetInt32(reader.GetOrdinal("_Seq"));
                            // The timestamp must be non-null. It is marked UTC without conversion,
                            // the same as in ReadUpdates.
                            var timestampStamp = reader.GetDateTime(reader.GetOrdinal("_Timestamp"));
                            timestampStamp = DateTime.SpecifyKind(timestampStamp, DateTimeKind.Utc);
                            // The default of 0 stands whenever the column is NULL.
                            var state = 0;
                            if (!reader.IsDBNull(reader.GetOrdinal("_State")))
                                state = reader.GetInt16(reader.GetOrdinal("_State"));
                            string author = null;
                            if (!reader.IsDBNull(reader.GetOrdinal("_Author")))
                                author = reader.GetString(reader.GetOrdinal("_Author"));
                            // The priority defaults to 0 in the same way as state.
                            var priority = 0;
                            if (!reader.IsDBNull(reader.GetOrdinal("_Priority")))
                                priority = reader.GetInt16(reader.GetOrdinal("_Priority"));
                            string assignedTo = null;
                            if (!reader.IsDBNull(reader.GetOrdinal("_AssignedTo")))
                                assignedTo = reader.GetString(reader.GetOrdinal("_AssignedTo"));
                            // The state and priority names and the reason code are not carried
                            // into the history record.
                            var alarmHistory = new AlarmHistory {Author = author, Priority = priority, State = state, Text = text, Time = timestampStamp, AssignedTo = assignedTo };

                            list.Add(alarmHistory);
                        }
                    }
                }
                catch (Exception err)
                {
                    Loggers.Log.Error("SqlManager", "Failed to read alarm update in database id = " + id + ". Exception: " + err.Message);
                    throw new AlarmServiceFaultException("Reading alarm update failed", AlarmFaultType.DbRead);
                }
            }

            // No rows give an empty array.
            return list.ToArray();
        }

        /// <summary>
        /// Update alarm in database
        /// </summary>
        /// <param name="id">Alarm</param>
        /// <param name="updates">Updates</param>
        /// <param name="author">Author</param>
        /// <param name="timestamp">Timestamp</param>
        /// <returns>Updated alarm lines</returns>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        public Tuple<UpdatedAlarmLine, List<AlarmStatisticUpdate>> Write(Guid id, KeyValuePair<string, string>[] updates, string author, DateTime timestamp)
        {
            // A null batch throws before any connection is opened. An empty array opens a
            // connection, begins and commits a transaction with no commands, and returns a null
            // line with an empty statistics list.
            if (updates == null)
                throw new ArgumentNullException("updates");
            var alarmStatisticsUpdate = new List<AlarmStatisticUpdate>();
            UpdatedAlarmLine updatedAlarmLine = null;
            using (var conn = DBConnectionManager.OpenConnection())
            {
                if (conn.State == ConnectionState.Broken || conn.State == ConnectionState.Closed)
                {
                    throw new AlarmServiceFaultException("Database Connection fault", AlarmFaultType.DbConnection);
                }

                // This one command is shared by every update in the batch. Execute clears its
                // parameters and the per-key method resets its procedure name each time, while
                // ExecuteUpdate binds it to the connection. The 120-second timeout applies to each
                // execution separately.
                var cmd = new SqlCommand {CommandType = CommandType.StoredProcedure, CommandTimeout = 120};
                // A SqlCommand on a connection with an open local transaction must carry that
                // transaction, or executing it throws InvalidOperationException. That is why the
                // transaction is attached right away.
                var transaction = conn.BeginTransaction();
                cmd.Transaction = transaction;

                try
                {
                    // Updates run in array order. Each returned line replaces the previous one, so
                    // the result holds the line from the last update that returned one. Statistics
                    // only come from the state keys and are appended. Example: [StateInt "2",
                    // Comment "x"] gives one statistic from StateInt and the alarm line returned
                    // by Comment.
                    foreach (var update in updates)
                    {
                        var res = ExecuteUpdate(id, update, author, timestamp, conn, cmd);
                        // A per-key method returns null only when it receives a null command, and
                        // the command here is always created above.
                        if (res != null)
                        {
                            if (res.Item1 != null)
                                updatedAlarmLine = res.Item1;
                            if (res.Item2 != null)
                                alarmStatisticsUpdate.Add(res.Item2);
                        }
                    }
                    // Commit happens only after every update has succeeded. An invalid key, an
                    // unknown state or priority Guid, or any SQL error skips it.
                    transaction.Commit();
                }
                catch (Exception err)
                {
                    // The rollback undoes every earlier update in the same batch. The caller then
                    // sees one DbUpdate fault, whatever the original exception type was, such as
                    // the ArgumentException for an unknown key.
                    transaction.Rollback();
                    Loggers.Log.Error("AlarmUpdateHandler", string.Format(CultureInfo.InvariantCulture, "Failed to update alarm in database Exception: {0}", err.Message));
                    throw new AlarmServiceFaultException("Updating alarm failed", AlarmFaultType.DbUpdate);
                }
                finally
                {
                    // Closing here and then disposing through the using is harmless for
                    // SqlConnection; this is the double dispose the CA2202 suppression refers to.
                    conn.Close();
                }
            }

            // The line is null when no update returned a readable alarm row.
            return new Tuple<UpdatedAlarmLine, List<AlarmStatisticUpdate>>(updatedAlarmLine, alarmStatisticsUpdate);
        }

        /// <summary>
        /// Write multiple alarms in database
        /// </summary>
        /// <param name="objectId">Alarm</param>
        /// <param name="oldState">old state</param>
        /// <param name="newState">new state</param>
        /// <param name="newStateName">new state name</param>
        /// <param name="time">Timestamp</param>
        /// <param name="assignedTo">assigned to</param>
        /// <returns>Updated alarm lines</returns>
        public static Tuple<List<UpdatedAlarmLine>, List<AlarmStatisticUpdate>> Write(Guid objectId, int oldState, int newState, string newStateName, DateTime time, string assignedTo)
        {
            // Sends an object id with an old and a new state to a single procedure and collects
            // every alarm line it returns. No client-side transaction is used here.
            using (var conn = DBConnectionManager.OpenConnection())
            {
                // The connection-state check again throws DbConnection before the try, without
                // logging.
                if (conn.State == ConnectionState.Broken || conn.State == ConnectionState.Closed)
                {
                    throw new AlarmServiceFaultException("Database Connection fault", AlarmFaultType.DbConnection);
                }

                var cmd = new SqlCommand("[Central].[UpdateMultipleAlarms]", conn) { CommandType = CommandType.StoredProcedure, CommandTimeout = 120 };
                var paramList = new[] 
                {
                    new SqlParameter("@objectid", SqlDbType.NVarChar, 40),
                    new SqlParameter("@oldstate", SqlDbType.SmallInt),
                    new SqlParameter("@newstate", SqlDbType.SmallInt),
                    new SqlParameter("@newStateName", SqlDbType.NVarChar, 110),
                    new SqlParameter("@timestamp", SqlDbType.DateTime),
                    new SqlParameter("@assignedto", SqlDbType.NVarChar, 110),
                };

                // Guid text form, 36 characters, within the 40-character parameter.
                paramList[0].Value = objectId.ToString();
                paramList[1].Value = oldState;
                paramList[2].Value = newState;
                // A null name or assignee leaves the parameter value null, and ADO.NET then does
                // not send that parameter, so any default in the procedure applies.
                paramList[3].Value = newStateName;
                // ToUniversalTime converts Local and Unspecified values as local time, and leaves
                // Utc values unchanged. The read methods later relabel the stored value as UTC.
                paramList[4].Value = time.ToUniversalTime();
                paramList[5].Value = assignedTo;
                cmd.Parameters.AddRange(paramList);

                try
                {
                    var updatedLines = new List<UpdatedAlarmLine>();
                    var alarmStatisticsUpdate = new List<AlarmStatisticUpdate>();

                    // Each returned row describes one changed alarm; zero rows means nothing
                    // matched.
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Rows for which the helper returns null are skipped, so they add
                            // neither a line nor a statistic.
                            var alarmLine = AlarmHandlerHelper.ReadAlarmLine(reader);
                            if (alarmLine != null)
                            {
                                var state = alarmLine.State;
                                var oldStateInt = -1;
                                // OldState becomes -1 when the column is NULL, the same fallback
                                // ReadLineAndStatistics uses.
                                if (!reader.IsDBNull(reader.GetOrdinal("OldState")))
                                    oldStateInt = reader.GetInt16(reader.GetOrdinal("OldState"));
                                // The statistics and line lists grow together, so entry i in each
                                // comes from the same row.
                                alarmStatisticsUpdate.Add(new AlarmStatisticUpdate(alarmLine.SourceId, oldStateInt, state));
                                updatedLines.Add(new UpdatedAlarmLine(alarmLine, false));
                            }
                        }
                    }

                    // The tuple is built after the reader is disposed, and it is returned from
                    // inside the try, so only database errors reach the catch.
                    return new Tuple<List<UpdatedAlarmLine>, List<AlarmStatisticUpdate>>(updatedLines, alarmStatisticsUpdate);
                }
                catch (Exception err)
                {
                    // The object id and the exception message are logged. Callers get the generic
                    // DbUpdate fault.
                    Loggers.Log.Error("AlarmUpdateHandler", "Failed to insert multiple alarm updates in database object id = " + objectId + ". Exception: " + err.Message);
                    throw new AlarmServiceFaultException("Updating multiple alarms failed", AlarmFaultType.DbUpdate);
                }
            }
        }



        /// <summary>
        /// Write an alarm in database
        /// </summary>
        /// <param name="id">alarm</param>
        /// <param name="text">comment</param>
        /// <param name="state">state</param>
        /// <param name="stateName">state name</param>
        /// <param name="priority">prio</param>
        /// <param name="time">time</param>
        /// <param name="author">author</param>
        /// <param name="assignedTo">assigned to</param>
        /// <returns>updated alarm line</returns>
        public static Tuple<UpdatedAlarmLine, List<AlarmStatisticUpdate>> Write(Guid id, string text, int state, string stateName, int priority, DateTime time, string author, string assignedTo)
        {
            // Writes a comment, state, state name, priority, author and assignee for one alarm in
            // one procedure call. It reads back the changed line with one statistic per returned
            // row.
            using (var conn = DBConnectionManager.OpenConnection())
            {
                if (conn.State == ConnectionState.Broken || conn.State == ConnectionState.Closed)
                {
                    throw new AlarmServiceFaultException("Database Connection fault", AlarmFaultType.DbConnection);
                }

                // No CommandTimeout is set, so the SqlCommand default of 30 seconds applies here,
                // unlike the 120 seconds used by the other writers.
                var cmd = new SqlCommand("[Central].[UpdateAlarm]", conn) { CommandType = CommandType.StoredProcedure };
                var paramList = new[] 
                    {
                        new SqlParameter("@id", SqlDbType.NVarChar, 40),
                        new SqlParameter("@text", SqlDbType.NVarChar, -1),
                        new SqlParameter("@state", SqlDbType.SmallInt),
                        new SqlParameter("@stateName", SqlDbType.NVarChar, 110),
                        new SqlParameter("@priority", SqlDbType.SmallInt),
                        new SqlParameter("@timestamp", SqlDbType.DateTime),
                        new SqlParameter("@author", SqlDbType.NVarChar, 110),
                        new SqlParameter("@assignedto", SqlDbType.NVarChar, 110),
                        new SqlParameter("@outputid", SqlDbType.Int)
                    };
                paramList[0].Value = id.ToString();
                paramList[1].Value = text;
                // A state of 0 or below leaves the value unset, so @state is not sent and any
                // procedure default applies. Example: state 0 omits it, state 3 sends 3.
                if (state > 0)
                    paramList[2].Value = state;
                // A null state name is likewise left unsent.
                if (stateName != null)
                    paramList[3].Value = stateName;
                // Priority follows the same rule as state: only values above 0 are sent.
                if (priority > 0)
                    paramList[4].Value = priority;
                // The time is stored as UTC, converted as described for the multi-alarm Write.
                paramList[5].Value = time.ToUniversalTime();
                paramList[6].Value = author;
                paramList[7].Value = assignedTo;
                paramList[8].Direction = ParameterDirection.Output;

                cmd.Parameters.AddRange(paramList);

                try
                {
                    UpdatedAlarmLine updatedAlarm = null;
                    var alarmStatisticsUpdate = new List<AlarmStatisticUpdate>();

                    using (var reader = cmd.ExecuteReader())
                    {
                        // Every usable row adds a statistic, but the updated line keeps only the
                        // last usable row.
                        while (reader.Read())
                        {
                            var alarmLine = AlarmHandlerHelper.ReadAlarmLine(reader);
                            if (alarmLine != null)
                            {
                                var state2 = alarmLine.State;
                                var oldState = -1;
                                if (!reader.IsDBNull(reader.GetOrdinal("OldState")))
                                    oldState = reader.GetInt16(reader.GetOrdinal("OldState"));
                                alarmStatisticsUpdate.Add(new AlarmStatisticUpdate(alarmLine.SourceId, oldState, state2));
                                updatedAlarm = new UpdatedAlarmLine(alarmLine, false);
                            }
                        }
                    }

                    // The line is null and the list empty when the procedure returns no usable
                    // row.
                    return new Tuple<UpdatedAlarmLine, List<AlarmStatisticUpdate>>(updatedAlarm, alarmStatisticsUpdate);
                }
                catch (Exception err)
                {
                    Loggers.Log.Error("AlarmUpdateHandler", "Failed to insert alarm update in database id = " + id + ". Exception: " + err.Message);
                    throw new AlarmServiceFaultException("Updating alarm failed", AlarmFaultType.DbUpdate);
                }
            }
        }

        /// <summary>
        /// Execute update
        /// </summary>
        /// <param name="id">Alarm</param>
        /// <param name="update">Update</param>
        /// <param name="author">Author</param>
        /// <param name="time">Time</param>
        /// <param name="connection">Connection</param>
        /// <param name="cmd">Command</param>
        /// <returns>Updated alarm line</returns>
        private Tuple<UpdatedAlarmLine, AlarmStatisticUpdate> ExecuteUpdate(Guid id, KeyValuePair<string, string> update, string author, DateTime time, SqlConnection connection, SqlCommand cmd)
        {
            // The shared command is rebound to the connection on every call. The transaction set
            // in Write stays on the command, since only its parameters and text change.
            cmd.Connection = connection;
            cmd.CommandType = CommandType.StoredProcedure;

            return Execute(id, update.Key, update.Value, time, author, cmd);
        }

        /// <summary>
        /// Execute update of the alarm
        /// </summary>
        /// <param name="id">Alarm Id</param>
        /// <param name="key">Key</param>
        /// <param name="value">Value</param>
        /// <param name="time">Timestamp</param>
        /// <param name="author">Author</param>
        /// <param name="cmd">Command</param>
        /// <returns>Update result</returns>
        private Tuple<UpdatedAlarmLine, AlarmStatisticUpdate> Execute(Guid id, string key, string value, DateTime time, string author, SqlCommand cmd)
        {
            // The command is reused across a batch. Without clearing, the previous key's
            // parameters would still be attached and sent to the next procedure, which does not
            // declare them.
            cmd.Parameters.Clear();

            // Keys must match exactly, since a string switch compares case-sensitively. "State"
            // and "Priority" take a Guid to look up; "StateInt" and "PriorityInt" take a numeric
            // string; the other keys pass their text through.
            switch (key)
            {
                case "State":
                    return UpdateState(cmd, id, value, author, time);
                case "StateInt":
                    return UpdateStateInt(cmd, id, value, author, time);
                case "StateName":
                    return UpdateStateName(cmd, id, value, author, time);
                case "Priority":
                    return UpdatePriority(cmd, id, value, author, time);
                case "PriorityInt":
                    return UpdatePriorityInt(cmd, id, value, author, time);
                case "PriorityName":
                    return UpdatePriorityName(cmd, id, value, author, time);
                case "Comment":
                    return UpdateComment(cmd, id, value, author, time);
                case "AssignedTo":
                    return UpdateAssignedTo(cmd, id, value, author, time);
                case "ReasonCode":
                    return UpdateReasonCode(cmd, id, value, author, time);
            }

            // An unmatched key, such as "state" in lower case, throws. Inside Write this rolls
            // back the whole batch.
            throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Update key: {0} invalid", key));
        }

        /// <summary>
        /// Update alarm state
        /// </summary>
        /// <param name="cmd">Command</param>
        /// <param name="id">Alarm</param>
        /// <param name="value">Value</param>
        /// <param name="author">Author</param>
        /// <param name="time">Time</param>
        /// <returns>Update result</returns>
        private Tuple<UpdatedAlarmLine, AlarmStatisticUpdate> UpdateState(SqlCommand cmd, Guid id, string value, string author, DateTime time)
        {
            // Only a null command leads to the null return below; Write always passes a real one.
            if (cmd != null)
            {
                Guid stateId;
                // A value that does not parse as a Guid ends at the "Unknown id" exception below.
                if (Guid.TryParse(value, out stateId))
                {
                    string name = null;
                    var state = 0;
                    // The looked-up state supplies both the number and the name that are sent. A
                    // state Guid with Number 2 sends 2 and that state's name together.
                    var alarmState = _alarmDataSettingsManager.LookupState(stateId);
                    if (alarmState != null)
                    {
                        name = alarmState.Name;
                        state = alarmState.Number;
                    }

                    // A Guid with no matching state leaves the name null and throws. That
                    // exception rolls back the surrounding batch.
                    if (name == null)
                    {
                        throw new ArgumentException("Alarm update: Unknown state id");
                    }

                    // The command text is replaced here because the shared command still holds the
                    // previous update's procedure name.
                    cmd.CommandText = "[Central].[UpdateAlarmState]";

                    var paramList = new[]
                        {                            
                            new SqlParameter("@id", SqlDbType.NVarChar, 40),
                            new SqlParameter("@state", SqlDbType.SmallInt),
                            new SqlParameter("@stateName", SqlDbType.NVarChar, 110),
                            new SqlParameter("@author", SqlDbType.NVarChar, 110),
                            new SqlParameter("@time", SqlDbType.DateTime),
                            new SqlParameter("@aId", SqlDbType.Int) 
                        };

                    // Guid in text form, the same convention as every other procedure call in this
                    // class.
                    paramList[0].Value = id.ToString();
                    paramList[1].Value = state;
                    paramList[2].Value = name;
                    paramList[3].Value = author;
                    paramList[4].Value = time;
                    paramList[5].Direction = ParameterDirection.Output;

                    cmd.Parameters.AddRange(paramList);

                    // State changes are the only updates whose result includes a statistic update.
                    return ReadLineAndStatistics(cmd);
                }

                throw new ArgumentException("Alarm update: Unknown id");
            }

            return null;
        }

        /// <summary>
        /// Update alarm state int
        /// </summary>
        /// <param name="cmd">Command</param>
        /// <param name="id">Alarm</param>
        /// <param name="value">Value</param>
        /// <param name="author">Author</param>
        /// <param name="time">Time</param>
        /// <returns>Update result</returns>
        private static Tuple<UpdatedAlarmLine, AlarmStatisticUpdate> UpdateStateInt(SqlCommand cmd, Guid id, string value, string author, DateTime time)
        {
            if (cmd != null)
            {
                // StateInt takes the state number as a string and does no Guid lookup or name
                // resolution.
                cmd.CommandText = "[Central].[UpdateAlarmStateInt]";

                var paramList = new[]
                {                            
                    new SqlParameter("@id", SqlDbType.NVarChar, 40),
                    new SqlParameter("@state", SqlDbType.SmallInt),
                    new SqlParameter("@author", SqlDbType.NVarChar, 110),
                    new SqlParameter("@time", SqlDbType.DateTime),
                    new SqlParameter("@aId", SqlDbType.Int) 
                };

                paramList[0].Value = id.ToString();
                // The string is converted to SmallInt only when the command executes. "3" becomes
                // 3, while a non-numeric value or one beyond the SmallInt range makes
                // ExecuteReader throw, and Write then rolls back.
                paramList[1].Value = value;
                paramList[2].Value = author;
                paramList[3].Value = time;
                paramList[4].Direction = ParameterDirection.Output;

                cmd.Parameters.AddRange(paramList);

                // StateInt also returns a statistic update, just like State.
                return ReadLineAndStatistics(cmd);
            }

            return null;
        }

        /// <summary>
        /// Update alarm state name
        /// </summary>
        /// <param name="cmd">Command</param>
        /// <param name="id">Alarm</param>
        /// <param name="value">Value</param>
        /// <param name="author">Author</param>
        /// <param name="time">Time</param>
        /// <returns>Update result</returns>
        private static Tuple<UpdatedAlarmLine, AlarmStatisticUpdate> UpdateStateName(SqlCommand cmd, Guid id, string value, string author, DateTime time)
        {
            if (cmd != null)
            {
                // Changes only the state name, without resolving any number or Guid.
                cmd.CommandText = "[Central].[UpdateAlarmStateName]";

                var paramList = new[]
                {                            
                    new SqlParameter("@id", SqlDbType.NVarChar, 40),
                    new SqlParameter("@stateName", SqlDbType.NVarChar, 110),
                    new SqlParameter("@author", SqlDbType.NVarChar, 110),
                    new SqlParameter("@time", SqlDbType.DateTime),
                    new SqlParameter("@aId", SqlDbType.Int) 
                };

                paramList[0].Value = id.ToString();
                // The name is sent as given. The parameter is declared with a size of 110
                // characters.
                paramList[1].Value = value;
                paramList[2].Value = author;
                paramList[3].Value = time;
                paramList[4].Direction = ParameterDirection.Output;

                cmd.Parameters.AddRange(paramList);

                // Even a name-only change reads back a statistic update, built from the returned
                // row's old and current state.
                return ReadLineAndStatistics(cmd);
            }

            return null;
        }

        /// <summary>
        /// Read updated line data and stat updates
        /// </summary>
        /// <param name="cmd">SQL command</param>
        /// <returns>Updated line and statistics updates</returns>
        private static Tuple<UpdatedAlarmLine, AlarmStatisticUpdate> ReadLineAndStatistics(SqlCommand cmd)
        {
            // Both values stay null when the procedure returns no usable row.
            UpdatedAlarmLine updatedAlarm = null;
            AlarmStatisticUpdate alarmStatisticsUpdate = null;
            // The reader is disposed before returning. A connection without MARS allows only one
            // open reader, and the shared command runs again for the next update.
            using (var reader = cmd.ExecuteReader())
            {
                // All rows are read. The last usable row decides both the line and the statistic.
                while (reader.Read())
                {
                    var alarmLine = AlarmHandlerHelper.ReadAlarmLine(reader);
                    if (alarmLine != null)
                    {
                        var state = alarmLine.State;
                        var oldState = -1;
                        // A NULL OldState is reported as -1.
                        if (!reader.IsDBNull(reader.GetOrdinal("OldState")))
                            oldState = reader.GetInt16(reader.GetOrdinal("OldState"));
                        // The statistic pairs the source id with the old and new state, taken from
                        // the same row as the line.
                        alarmStatisticsUpdate = new AlarmStatisticUpdate(alarmLine.SourceId, oldState, state);
                        updatedAlarm = new UpdatedAlarmLine(alarmLine, false);
                    }
                }

                return new Tuple<UpdatedAlarmLine, AlarmStatisticUpdate>(updatedAlarm, alarmStatisticsUpdate);
            }
        }

        /// <summary>
        /// Update alarm priority
        /// </summary>
        /// <param name="cmd">Command</param>
        /// <param name="id">Alarm</param>
        /// <param name="value">Value</param>
        /// <param name="author">Author</param>
        /// <param name="time">Time</param>
        /// <returns>Update result</returns>
        private Tuple<UpdatedAlarmLine, AlarmStatisticUpdate> UpdatePriority(SqlCommand cmd, Guid id, string value, string author, DateTime time)
        {
            if (cmd != null)
            {
                Guid priorityId;
                // As with state, the value must be a Guid that resolves in the settings manager.
                // Both failures below throw "Unknown id".
                if (Guid.TryParse(value, out priorityId))
                {
                    string name = null;
                    var prio = 0;
                    // The resolved priority supplies the number and name sent to the procedure
                    // together.
                    var alarmPriority = _alarmDataSettingsManager.LookupPriority(priorityId);
                    if (alarmPriority != null)
                    {
                        name = alarmPriority.Name;
                        prio = alarmPriority.Number;
                    }

                    // A Guid with no matching priority leaves the name null and throws, which
                    // aborts the batch.
                    if (name == null)
                    {
                        throw new ArgumentException("Alarm update: Unknown id");
                    }

                    cmd.CommandText = "[Central].[UpdateAlarmPriority]";

                    var paramList = new[]
                        {                            
                            new SqlParameter("@id", SqlDbType.NVarChar, 40),
                            new SqlParameter("@priority", SqlDbType.SmallInt),
                            new SqlParameter("@priorityName", SqlDbType.NVarChar, 110),
                            new SqlParameter("@author", SqlDbType.NVarChar, 110),
                            new SqlParameter("@time", SqlDbType.DateTime),
                            new SqlParameter("@aId", SqlDbType.Int) 
                        };

                    paramList[0].Value = id.ToString();
                    paramList[1].Value = prio;
                    paramList[2].Value = name;
                    paramList[3].Value = author;
                    paramList[4].Value = time;
                    paramList[5].Direction = ParameterDirection.Output;

                    cmd.Parameters.AddRange(paramList);

                    // Priority updates carry no statistic, so Item2 is null and Write adds nothing
                    // to its statistics list.
                    return new Tuple<UpdatedAlarmLine, AlarmStatisticUpdate>(ReadUpdatedLine(cmd), null);
                }

                throw new ArgumentException("Alarm update: Unknown id");
            }

            return null;
        }

        /// <summary>
        /// Update alarm priority int
        /// </summary>
        /// <param name="cmd">Command</param>
        /// <param name="id">Alarm</param>
        /// <param name="value">Value</param>
        /// <param name="author">Author</param>
        /// <param name="time">Time</param>
        /// <returns>Update result</returns>
        private static Tuple<UpdatedAlarmLine, AlarmStatisticUpdate> UpdatePriorityInt(SqlCommand cmd, Guid id, string value, string author, DateTime time)
        {
            if (cmd != null)
            {
                // Takes the priority number as a string, with no lookup.
                cmd.CommandText = "[Central].[UpdateAlarmPriorityInt]";

                var paramList = new[]
                {                            
                    new SqlParameter("@id", SqlDbType.NVarChar, 40),
                    new SqlParameter("@priority", SqlDbType.SmallInt),
                    new SqlParameter("@author", SqlDbType.NVarChar, 110),
                    new SqlParameter("@time", SqlDbType.DateTime),
                    new SqlParameter("@aId", SqlDbType.Int) 
                };

                paramList[0].Value = id.ToString();
                // "5" is converted to SmallInt 5 at execution. A non-numeric string makes the call
                // throw there, which rolls back the batch.
                paramList[1].Value = value;
                paramList[2].Value = author;
                paramList[3].Value = time;
                paramList[4].Direction = ParameterDirection.Output;

                cmd.Parameters.AddRange(paramList);

                // Priority changes return only the updated line, with no statistic.
                return new Tuple<UpdatedAlarmLine, AlarmStatisticUpdate>(ReadUpdatedLine(cmd), null);
            }

            return null;
        }

        /// <summary>
        /// Update alarm priority name
        /// </summary>
        /// <param name="cmd">Command</param>
        /// <param name="id">Alarm</param>
        /// <param name="value">Value</param>
        /// <param name="author">Author</param>
        /// <param name="time">Time</param>
        /// <returns>Update result</returns>
        private static Tuple<UpdatedAlarmLine, AlarmStatisticUpdate> UpdatePriorityName(SqlCommand cmd, Guid id, string value, string author, DateTime time)
        {
            if (cmd != null)
            {
                // Changes only the priority name, without resolving a number.
                cmd.CommandText = "[Central].[UpdateAlarmPriorityName]";

                var paramList = new[]
                {                            
                    new SqlParameter("@id", SqlDbType.NVarChar, 40),
                    new SqlParameter("@priorityName", SqlDbType.NVarChar, 110),
                    new SqlParameter("@author", SqlDbType.NVarChar, 110),
                    new SqlParameter("@time", SqlDbType.DateTime),
                    new SqlParameter("@aId", SqlDbType.Int) 
                };

                paramList[0].Value = id.ToString();
                // The name is passed through as given, into a 110-character parameter.
                paramList[1].Value = value;
                paramList[2].Value = author;
                paramList[3].Value = time;
                paramList[4].Direction = ParameterDirection.Output;

                cmd.Parameters.AddRange(paramList);

                return new Tuple<UpdatedAlarmLine, AlarmStatisticUpdate>(ReadUpdatedLine(cmd), null);
            }

            return null;
        }

        /// <summary>
        /// Update alarm comment
        /// </summary>
        /// <param name="cmd">Command</param>
        /// <param name="id">Alarm</param>
        /// <param name="value">Comment</param>
        /// <param name="author">Author</param>
        /// <param name="time">Time</param>
        /// <returns>Update result</returns>
        private static Tuple<UpdatedAlarmLine, AlarmStatisticUpdate> UpdateComment(SqlCommand cmd, Guid id, string value, string author, DateTime time)
        {
            if (cmd != null)
            {
                // Adds a comment through its own procedure, run inside the batch transaction.
                cmd.CommandText = "[Central].[UpdateAlarmComment]";

                var paramList = new[]
                {                            
                    new SqlParameter("@id", SqlDbType.NVarChar, 40),
                    new SqlParameter("@comment", SqlDbType.NVarChar, -1),
                    new SqlParameter("@author", SqlDbType.NVarChar, 110),
                    new SqlParameter("@time", SqlDbType.DateTime),
                    new SqlParameter("@aId", SqlDbType.Int) 
                };

                paramList[0].Value = id.ToString();
                paramList[1].Value = value;
                paramList[2].Value = author;
                paramList[3].Value = time;
                paramList[4].Direction = ParameterDirection.Output;

                cmd.Parameters.AddRange(paramList);

                return new Tuple<UpdatedAlarmLine, AlarmStatisticUpdate>(ReadUpdatedLine(cmd), null);
            }

            return null;
        }

        /// <summary>
        /// Update alarm assigned to
        /// </summary>
        /// <param name="cmd">Command</param>
        /// <param name="id">Alarm</param>
        /// <param name="value">Assigned To</param>
        /// <param name="author">Author</param>
        /// <param name="time">Time</param>
        /// <returns>Update result</returns>
        private static Tuple<UpdatedAlarmLine, AlarmStatisticUpdate> UpdateAssignedTo(SqlCommand cmd, Guid id, string value, string author, DateTime time)
        {
            if (cmd != null)
            {
                // Reassigns the alarm through its own procedure.
                cmd.CommandText = "[Central].[UpdateAlarmAssignedTo]";

                var paramList = new[]
                {                            
                    new SqlParameter("@id", SqlDbType.NVarChar, 40),
                    new SqlParameter("@AssignedTo", SqlDbType.NVarChar, 110),
                    new SqlParameter("@author", SqlDbType.NVarChar, 110),
                    new SqlParameter("@time", SqlDbType.DateTime),
                    new SqlParameter("@aId", SqlDbType.Int) };

                paramList[0].Value = id.ToString();
                // The assignee text goes in unchanged, in a 110-character parameter.
                paramList[1].Value = value;
                paramList[2].Value = author;
                paramList[3].Value = time;
                paramList[4].Direction = ParameterDirection.Output;

                cmd.Parameters.AddRange(paramList);

                return new Tuple<UpdatedAlarmLine, AlarmStatisticUpdate>(ReadUpdatedLine(cmd), null);
            }

            return null;
        }

        /// <summary>
        /// Update alarm reason code
        /// </summary>
        /// <param name="cmd">Command</param>
        /// <param name="id">Alarm</param>
        /// <param name="value">Reason</param>
        /// <param name="author">Author</param>
        /// <param name="time">Time</param>
        /// <returns>Update result</returns>
        private static Tuple<UpdatedAlarmLine, AlarmStatisticUpdate> UpdateReasonCode(SqlCommand cmd, Guid id, string value, string author, DateTime time)
        {
            if (cmd != null)
            {
                // Records the reason code through its own procedure.
                cmd.CommandText = "[Central].[UpdateAlarmReasonCode]";

                var paramList = new[]
                {                            
                    new SqlParameter("@id", SqlDbType.NVarChar, 40),
                    new SqlParameter("@reason", SqlDbType.NVarChar, 110),
                    new SqlParameter("@author", SqlDbType.NVarChar, 110),
                    new SqlParameter("@time", SqlDbType.DateTime),
                    new SqlParameter("@aId", SqlDbType.Int) 
                };

                paramList[0].Value = id.ToString();
                // The reason text is passed unchanged, in a 110-character parameter.
                paramList[1].Value = value;
                paramList[2].Value = author;
                paramList[3].Value = time;
                paramList[4].Direction = ParameterDirection.Output;

                cmd.Parameters.AddRange(paramList);

                return new Tuple<UpdatedAlarmLine, AlarmStatisticUpdate>(ReadUpdatedLine(cmd), null);
            }

            return null;
        }

        /// <summary>
        /// The read updated line.
        /// </summary>
        /// <param name="cmd">
        /// The cmd.
        /// </param>
        /// <returns>
        /// The updated line.
        /// </returns>
        private static UpdatedAlarmLine ReadUpdatedLine(SqlCommand cmd)
        {
            // A null command gives null. The per-key callers have already checked this.
            if (cmd != null)
            {
                using (var reader = cmd.ExecuteReader())
                {
                    // Unlike ReadLineAndStatistics, this returns at the first usable row and
                    // ignores any later ones. Leaving the using on return still disposes the
                    // reader before the next command runs.
                    while (reader.Read())
                    {
                        var line = AlarmHandlerHelper.ReadAlarmLine(reader);
                        if (line != null)
                            return new UpdatedAlarmLine(line, false);
                    }
                }
            }

            // Null when no row gives a usable alarm line.
            return null;
        }

    }
}
