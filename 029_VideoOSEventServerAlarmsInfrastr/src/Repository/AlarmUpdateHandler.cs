/*
 * Writes alarm changes to the database through stored procedures in the Central schema. It turns
 * the rows those procedures return into UpdatedAlarmLine and AlarmStatisticUpdate values. There
 * are three public Write paths: a batch of key/value edits to one alarm run in one transaction, a
 * state change across every alarm of an object, and a multi-field edit of one alarm. The batch
 * path sends each key through Execute to one per-field helper, which sets the command text and
 * parameters on a fresh command and then reads the result. Every Write runs inside
 * DBConnectionManager.SqlConnectionManager.ExecuteRetryable and reports any failure as an
 * AlarmServiceFaultException of storage type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.Utilities.Database;

namespace VideoOS.EventServer.Alarms.Infrastructure.Repository
{
    public class AlarmUpdateHandler : IAlarmUpdateHandler
    {
        /// <summary>
        /// Used only by UpdateState and UpdatePriority to turn a state or priority GUID into the
        /// name and number the stored procedures take.
        /// </summary>
        private readonly IAlarmSettingsRepository _alarmSettingsRepository;
        /// <summary>
        /// Gets one error entry for each failed Write, holding only the exception message, just
        /// before that exception is replaced by AlarmServiceFaultException.
        /// </summary>
        private readonly ILogger _logger;
        public AlarmUpdateHandler(IAlarmSettingsRepository alarmSettingsRepository, ILogger logger)
        {
            _alarmSettingsRepository = alarmSettingsRepository;
            _logger = logger;
        }

        // syncronous update method
        public (UpdatedAlarmLine, List<AlarmStatisticUpdate>) Write(Guid id, KeyValuePair<string, string>[] updates, string author, DateTime timestamp)
        {
            // The check sits outside the try, so a null array reaches the caller as
            // ArgumentNullException rather than being turned into a storage fault.
            if (updates == null)
            {
                throw new ArgumentNullException(nameof(updates));
            }

            try
            {
                // The result list and line are declared inside the delegate, so each run of it
                // starts from empty results.
                return DBConnectionManager.SqlConnectionManager.ExecuteRetryable<(UpdatedAlarmLine, List<AlarmStatisticUpdate>)>((connection) =>
                    {
                        var updatedStatistics = new List<AlarmStatisticUpdate>();
                        UpdatedAlarmLine updatedLine = null;

                        // Commit is reached only after every key has been applied; any exception
                        // inside the loop rolls back and is rethrown to the outer catch.
                        using (var transaction = connection.BeginTransaction())
                        {
                            try
                            {
                                // Each key gets its own command, because each helper adds its own
                                // parameter set and command text to the command it is given.
                                foreach (var update in updates)
                                {
                                    using (var cmd = connection.CreateCommand())
                                    {
                                        cmd.CommandType       = CommandType.StoredProcedure;
                                        // 120 seconds, the same limit the object-wide Write sets
                                        // through TimeSpan.FromMinutes(2).
                                        cmd.CommandTimeout    = 120;
                                        // The tuple comes from Execute by way of the per-key
                                        // helpers; it is null only when the command passed in is
                                        // null, which cannot happen here.
                                        var updateResult = ExecuteUpdate(id, update, author, timestamp, connection, cmd);
                                        if (updateResult != null)
                                        {
                                            // Only the last non-null line is kept. For updates
                                            // [State, Comment], the line returned by the Comment
                                            // procedure replaces the one from State.
                                            if (updateResult.Item1 != null)
                                            {
                                                updatedLine = updateResult.Item1;
                                            }

                                            // Only the State, StateInt and StateName helpers put a
                                            // statistic in Item2; the priority, comment, assignee
                                            // and reason helpers always return null there.
                                            if (updateResult.Item2 != null)
                                            {
                                                updatedStatistics.Add(updateResult.Item2);
                                            }
                                        }
                                    }
                                }
                                transaction.Commit();
                            }
                            catch (Exception)
                            {
                                transaction.Rollback();
                                throw;
                            }
                        }
                        // An empty updates array commits with no commands run and returns (null,
                        // empty list).
                        return (updatedLine, updatedStatistics);
                    });
            }
            catch (Exception ex)
            {
                // This catch also takes the rethrown rollback cause, including the
                // ArgumentException for an unknown key, so callers see only
                // AlarmServiceFaultException; the original exception is not attached to it.
                _logger.LogError($"Failed to update alarm in database Exception: {ex.Message}");
                throw new AlarmServiceFaultException("Updating alarm failed", AlarmFaultType.AlarmFaultStorage);
            }
        }

        /// <summary>
        /// Calls UpdateMultipleAlarms for every alarm of objectId. Each returned row with a
        /// readable line yields one UpdatedAlarmLine and one statistic, in row order.
        /// </summary>
        public (List<UpdatedAlarmLine>, List<AlarmStatisticUpdate>) Write(
            Guid objectId,
            int oldState,
            int newState,
            string newStateName,
            string closeReason,
            string assignedTo,
            string author,
            DateTime time)
        {
            try
            {
                return DBConnectionManager.SqlConnectionManager.ExecuteRetryable<(List<UpdatedAlarmLine>, List<AlarmStatisticUpdate>)>((connection) =>
                    {
                        using (var cmd = connection.CreateCommand("[Central].[UpdateMultipleAlarms]"))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.CommandTimeout = (int)TimeSpan.FromMinutes(2).TotalSeconds;
                            // The timestamp is converted to UTC here, unlike the per-key helpers,
                            // which pass time unchanged. A null assignedTo or closeReason is sent
                            // as DBNull.
                            var parameters = new[]
                            {
                                new DatabaseParameter("@objectid", SqlDbType.NVarChar, 40) {Value = objectId.ToString()},
                                new DatabaseParameter("@oldstate", SqlDbType.SmallInt) {Value = oldState},
                                new DatabaseParameter("@newstate", SqlDbType.SmallInt) {Value = newState},
                                new DatabaseParameter("@newStateName", SqlDbType.NVarChar, 110) {Value = newStateName},
                                new DatabaseParameter("@timestamp", SqlDbType.DateTime) {Value = time.ToUniversalTime()},
                                new DatabaseParameter("@assignedto", SqlDbType.NVarChar, 110)
                                {
                                    IsNullable = true,
                                    Value = (object)assignedTo ?? DBNull.Value
                                },
                                new DatabaseParameter("@author", SqlDbType.NVarChar, 110) {Value = author},
                                new DatabaseParameter("@reason", SqlDbType.NVarChar, 110)
                                {
                                    IsNullable = true,
                                    Value = closeReason ?? (object)DBNull.Value
                                },
                            };

                            // The array is built in full first and added in one call, so parameter
                            // order follows the array.
                            cmd.AddParameters(parameters);

                            var updatedAlarmLines = new List<UpdatedAlarmLine>();
                            var updatedStatisticsLines = new List<AlarmStatisticUpdate>();

                            using (var reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    // Rows for which ReadAlarmLine gives null are skipped and add
                                    // neither a line nor a statistic, so the two lists always have
                                    // the same length.
                                    var line = AlarmHandlerHelper.ReadAlarmLine(reader);
                                    if (line != null)
                                    {
                                        var newAlarmState = line.State;
                                        // -1 marks a row whose OldState column is NULL. The column
                                        // is looked up by name, so the procedure's result set must
                                        // include OldState even when it holds no value.
                                        var oldAlarmState = -1;
                                        if (!reader.IsDBNull(reader.GetOrdinal("OldState")))
                                        {
                                            oldAlarmState = reader.GetInt16(reader.GetOrdinal("OldState"));
                                        }

                                        // The statistic pairs the previous state from OldState
                                        // with the line's current State, together with the line's
                                        // SourceId and RuleId.
                                        updatedStatisticsLines.Add(new AlarmStatisticUpdate(line.SourceId, oldAlarmState, newAlarmState, line.RuleId));
                                        updatedAlarmLines.Add(new UpdatedAlarmLine(line, false));
                                    }
                                }
                            }

                            return (updatedAlarmLines, updatedStatisticsLines);
                        }
                    }
                );
            }
            catch (Exception ex)
            {
                // objectId is included in the log entry so a failed object-wide update can be
                // traced; the thrown fault carries only a fixed message.
                _logger.LogError($"Failed to insert multiple alarm updates in database object id = {objectId}. Exception: {ex.Message}");
                throw new AlarmServiceFaultException("Updating multiple alarms failed", AlarmFaultType.AlarmFaultStorage);
            }
        }

        /// <summary>
        /// Updates text, state, state name, priority and assignee of one alarm in a single
        /// UpdateAlarm call. Unlike the batch overload, state and priority are passed as numbers
        /// and are not looked up.
        /// </summary>
        public (UpdatedAlarmLine, List<AlarmStatisticUpdate>) Write(Guid id, string text, int state, string stateName, int priority, string assignedTo, string author, DateTime time)
        {
            try
            {
                return DBConnectionManager.SqlConnectionManager.ExecuteRetryable<(UpdatedAlarmLine, List<AlarmStatisticUpdate>)>((connection) =>
                    {
                        using (var cmd = connection.CreateCommand("[Central].[UpdateAlarm]"))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            // @assignedto is assigned directly without the DBNull mapping the
                            // object-wide overload uses. @state, @stateName and @priority are left
                            // without a value until the checks below.
                            var parameters = new[]
                            {
                                new DatabaseParameter("@id", SqlDbType.NVarChar, 40) {Value = id.ToString()},
                                new DatabaseParameter("@text", SqlDbType.NVarChar, -1) {Value = text},
                                new DatabaseParameter("@state", SqlDbType.SmallInt),
                                new DatabaseParameter("@stateName", SqlDbType.NVarChar, 110),
                                new DatabaseParameter("@priority", SqlDbType.SmallInt),
                                new DatabaseParameter("@timestamp", SqlDbType.DateTime) {Value = time.ToUniversalTime()},
                                new DatabaseParameter("@author", SqlDbType.NVarChar, 110) {Value = author},
                                new DatabaseParameter("@assignedto", SqlDbType.NVarChar, 110) {Value = assignedTo},
                                new DatabaseParameter("@outputid", SqlDbType.Int) {Direction = ParameterDirection.Output}
                            };
                            // The checks reach the array by position: indexes 2, 3 and 4 must stay
                            // @state, @stateName and @priority, or reordering the array silently
                            // sets the wrong parameters.
                            if (state > 0)
                            {
                                parameters[2].Value = state;
                            }

                            if (stateName != null)
                            {
                                parameters[3].Value = stateName;
                            }

                            // A priority of 0 or below, like a state of 0 or below and a null
                            // stateName, leaves that parameter's Value unassigned.
                            if (priority > 0)
                            {
                                parameters[4].Value = priority;
                            }

                            cmd.AddParameters(parameters);

                            // If the procedure returns several rows, every readable row adds a
                            // statistic but only the last one's line is returned.
                            UpdatedAlarmLine updatedLine = null;
                            var updatedStatistics = new List<AlarmStatisticUpdate>();
                            using (var reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    var line = AlarmHandlerHelper.ReadAlarmLine(reader);
                                    if (line != null)
                                    {
                                        var newAlarmState = line.State;
                                        var oldAlarmState = -1;
                                        if (!reader.IsDBNull(reader.GetOrdinal("OldState")))
                                        {
                                            oldAlarmState = reader.GetInt16(reader.GetOrdinal("OldState"));
                                        }

                                        updatedStatistics.Add(new AlarmStatisticUpdate(line.SourceId, oldAlarmState, newAlarmState, line.RuleId));
                                        updatedLine = new UpdatedAlarmLine(line, false);
                                    }
                                }
                            }

                            // With no readable row, the result is (null, empty list).
                            return (updatedLine, updatedStatistics);
                        }
                    }
                );
            }
            catch (Exception ex)
            {
                // The alarm id goes into the log; callers get only the generic storage fault.
                _logger.LogError($"Failed to insert alarm update in database id = {id}. Exception: {ex.Message}");
                throw new AlarmServiceFaultException("Updating alarm failed", AlarmFaultType.AlarmFaultStorage);
            }
        }

        /// <summary>
        /// Unpacks the pair into key and value and hands them, with author and time, to Execute.
        /// The command type is set again here so Execute's helpers always work on a
        /// stored-procedure command.
        /// </summary>
        private Tuple<UpdatedAlarmLine, AlarmStatisticUpdate> ExecuteUpdate(Guid id, KeyValuePair<string, string> update, string author, DateTime time, DatabaseConnection connection, DatabaseCommand cmd)
        {
            cmd.CommandType = CommandType.StoredProcedure;
            return Execute(id, update.Key, update.Value, time: time, author: author, cmd);
        }

        /// <summary>
        /// Sends each key to exactly one helper. Every helper sets CommandText, adds its parameters
        /// to cmd and runs it.
        /// </summary>
        private Tuple<UpdatedAlarmLine, AlarmStatisticUpdate> Execute(Guid id, string key, string value, DateTime time, string author, DatabaseCommand cmd)
        {
            // Keys are matched exactly and case-sensitively. "state" falls to default, and its
            // ArgumentException rolls back the whole batch in the batch Write.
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
                default:
                    throw new ArgumentException($"Update key: {key} invalid");
            }
        }

        // Syncronous updateState method
        private Tuple<UpdatedAlarmLine, AlarmStatisticUpdate> UpdateState(DatabaseCommand cmd, Guid id, string value, string author, DateTime time)
        {
            // With a null command nothing is run and null is returned, which the batch loop treats
            // as no change.
            if (cmd != null)
            {
                // The value must be a state GUID. Text that does not parse throws "Unknown id",
                // while a parsed GUID with no configured state throws "Unknown state id".
                if (Guid.TryParse(value, out var stateId))
                {
                    string stateName    = null;
                    var stateNumber     = 0;
                    // The lookup supplies both the state number and the name the procedure stores.
                    // A result with a null Name is treated the same as no match.
                    AlarmState alarmState = _alarmSettingsRepository.LookupState(stateId);
                    if (alarmState != null)
                    {
                        stateName   = alarmState.Name;
                        stateNumber = alarmState.Number;
                    }

                    if (stateName == null)
                    {
                        throw new ArgumentException("Alarm update: Unknown state id");
                    }

                    cmd.CommandText = "[Central].[UpdateAlarmState]";

                    // @time takes the caller's time as given, with no UTC conversion. @aId is
                    // declared as an output parameter.
                    var parameters = new[]
                    {
                        new DatabaseParameter("@id", SqlDbType.NVarChar, 40) { Value = id.ToString() },
                        new DatabaseParameter("@state", SqlDbType.SmallInt) { Value = stateNumber },
                        new DatabaseParameter("@stateName", SqlDbType.NVarChar, 110) { Value = stateName },
                        new DatabaseParameter("@author", SqlDbType.NVarChar, 110) { Value = author },
                        new DatabaseParameter("@time", SqlDbType.DateTime) { Value = time },
                        new DatabaseParameter("@aId", SqlDbType.Int) { Direction = ParameterDirection.Output }
                    };

                    cmd.AddParameters(parameters);

                    // State changes go through ReadLineAndStatistics, so the batch gets both the
                    // new line and a statistic for the transition.
                    return ReadLineAndStatistics(cmd);
                }

                throw new ArgumentException("Alarm update: Unknown id");
            }

            return null;
        }

        private static Tuple<UpdatedAlarmLine, AlarmStatisticUpdate> UpdateStateInt(DatabaseCommand cmd, Guid id, string value, string author, DateTime time)
        {
            if (cmd != null)
            {
                // The value is used as the state number and is assigned to the SmallInt parameter
                // as a string, without being parsed or checked here.
                cmd.CommandText = "[Central].[UpdateAlarmStateInt]";

                var parameters = new[]
                {
                    new DatabaseParameter("@id", SqlDbType.NVarChar, 40) { Value = id.ToString() },
                    new DatabaseParameter("@state", SqlDbType.SmallInt) { Value = value },
                    new DatabaseParameter("@author", SqlDbType.NVarChar, 110) { Value = author },
                    new DatabaseParameter("@time", SqlDbType.DateTime) { Value = time },
                    new DatabaseParameter("@aId", SqlDbType.Int) { Direction = ParameterDirection.Output }
                };

                cmd.AddParameters(parameters);

                return ReadLineAndStatistics(cmd);
            }

            return null;
        }

        private static Tuple<UpdatedAlarmLine, AlarmStatisticUpdate> UpdateStateName(DatabaseCommand cmd, Guid id, string value, string author, DateTime time)
        {
            if (cmd != null)
            {
                // Only the state name is sent. No lookup is done, so the value is stored as given.
                cmd.CommandText = "[Central].[UpdateAlarmStateName]";

                var parameters = new[]
                {
                    new DatabaseParameter("@id", SqlDbType.NVarChar, 40) { Value = id.ToString() },
                    new DatabaseParameter("@stateName", SqlDbType.NVarChar, 110) { Value = value },
                    new DatabaseParameter("@author", SqlDbType.NVarChar, 110) { Value = author },
                    new DatabaseParameter("@time", SqlDbType.DateTime) { Value = time },
                    new DatabaseParameter("@aId", SqlDbType.Int) { Direction = ParameterDirection.Output }
                };

                cmd.AddParameters(parameters);

                return ReadLineAndStatistics(cmd);
            }

            return null;
        }

        /// <summary>
        /// Reads every row and keeps the line and statistic of the last row for which ReadAlarmLine
        /// is not null. For rows A, B and C where C reads as null, B's values are returned. With no
        /// rows, both tuple items are null.
        /// </summary>
        private static Tuple<UpdatedAlarmLine, AlarmStatisticUpdate> ReadLineAndStatistics(DatabaseCommand cmd)
        {
            UpdatedAlarmLine updatedLine = null;
            AlarmStatisticUpdate updatedStatistics = null;

            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    var line = AlarmHandlerHelper.ReadAlarmLine(reader);
                    if (line != null)
                    {
                        var newAlarmState = line.State;
                        var oldAlarmState = -1;
                        // As in the public overloads, a NULL OldState is recorded as -1, and the
                        // statistic pairs it with the line's current State.
                        if (!reader.IsDBNull(reader.GetOrdinal("OldState")))
                        {
                            oldAlarmState = reader.GetInt16(reader.GetOrdinal("OldState"));
                        }

                        updatedStatistics = new AlarmStatisticUpdate(line.SourceId, oldAlarmState, newAlarmState, line.RuleId);
                        updatedLine       = new UpdatedAlarmLine(line, false);
                    }
                }

                // The tuple is returned even when both items are null; the batch loop then keeps
                // its earlier line and adds no statistic.
                return new Tuple<UpdatedAlarmLine, AlarmStatisticUpdate>(updatedLine, updatedStatistics);
            }
        }

        /// <summary>
        /// Works like UpdateState but for priority. It returns no statistic, because priority
        /// changes are not counted as state transitions.
        /// </summary>
        private Tuple<UpdatedAlarmLine, AlarmStatisticUpdate> UpdatePriority(DatabaseCommand cmd, Guid id, string value, string author, DateTime time)
        {
            if (cmd != null)
            {
                //value of string will now contain the guid of an alarm priority
                if (Guid.TryParse(value, out var priorityGuid))
                {
                    string priorityName = null;
                    var priorityNumber = 0;
                    AlarmPriority alarmPriority = _alarmSettingsRepository.LookupPriority(priorityGuid);
                    if (alarmPriority != null)
                    {
                        priorityName   = alarmPriority.Name;
                        priorityNumber = alarmPriority.Number;
                    }

                    //after mapping from guid to name and number, did we not find a priority?  Is lookup unsuccessfull?
                    if (priorityName == null)
                    {
                        // Both an unparseable value and an unknown priority GUID give the same
                        // "Unknown id" message, unlike UpdateState, which tells the two apart.
                        throw new ArgumentException("Alarm update: Unknown id");
                    }

                    cmd.CommandText = "[Central].[UpdateAlarmPriority]";

                    //priority number is the "integer value" for the alarm priority name.
	                //We get it for our lookup because the SQL command is seeking them.
                    var parameters = new[]
                    {
                        new DatabaseParameter("@id", SqlDbType.NVarChar, 40) {Value = id.ToString()},
                        new DatabaseParameter("@priority", SqlDbType.SmallInt) {Value = priorityNumber},
                        new DatabaseParameter("@priorityName", SqlDbType.NVarChar, 110) {Value = priorityName},
                        new DatabaseParameter("@author", SqlDbType.NVarChar, 110) {Value = author},
                        new DatabaseParameter("@time", SqlDbType.DateTime) {Value = time},
                        new DatabaseParameter("@aId", SqlDbType.Int) {Direction = ParameterDirection.Output}
                    };

                    cmd.AddParameters(parameters);

                    // ReadUpdatedLine stops at the first readable row, so only that row's line is
                    // returned.
                    return new Tuple<UpdatedAlarmLine, AlarmStatisticUpdate>(ReadUpdatedLine(cmd), null);
                }

                throw new ArgumentException("Alarm update: Unknown id");
            }

            return null;
        }

        private static Tuple<UpdatedAlarmLine, AlarmStatisticUpdate> UpdatePriorityInt(DatabaseCommand cmd, Guid id, string value, string author, DateTime time)
        {
            if (cmd != null)
            {
                // The value is used as the priority number and is passed as a string to the
                // SmallInt parameter without parsing here.
                cmd.CommandText = "[Central].[UpdateAlarmPriorityInt]";

                var parameters = new[]
                {
                    new DatabaseParameter("@id", SqlDbType.NVarChar, 40) { Value = id.ToString() },
                    new DatabaseParameter("@priority", SqlDbType.SmallInt) { Value = value },
                    new DatabaseParameter("@author", SqlDbType.NVarChar, 110) { Value = author },
                    new DatabaseParameter("@time", SqlDbType.DateTime) { Value = time },
                    new DatabaseParameter("@aId", SqlDbType.Int) { Direction = ParameterDirection.Output }
                };

                cmd.AddParameters(parameters);

                return new Tuple<UpdatedAlarmLine, AlarmStatisticUpdate>(ReadUpdatedLine(cmd), null);
            }

            return null;
        }

        private static Tuple<UpdatedAlarmLine, AlarmStatisticUpdate> UpdatePriorityName(DatabaseCommand cmd, Guid id, string value, string author, DateTime time)
        {
            if (cmd != null)
            {
                // The priority name is sent as given, with no lookup against configured
                // priorities.
                cmd.CommandText = "[Central].[UpdateAlarmPriorityName]";

                var parameters = new[]
                {
                    new DatabaseParameter("@id", SqlDbType.NVarChar, 40) { Value = id.ToString() },
                    new DatabaseParameter("@priorityName", SqlDbType.NVarChar, 110) { Value = value },
                    new DatabaseParameter("@author", SqlDbType.NVarChar, 110) { Value = author },
                    new DatabaseParameter("@time", SqlDbType.DateTime) { Value = time },
                    new DatabaseParameter("@aId", SqlDbType.Int) { Direction = ParameterDirection.Output }
                };

                cmd.AddParameters(parameters);

                return new Tuple<UpdatedAlarmLine, AlarmStatisticUpdate>(ReadUpdatedLine(cmd), null);
            }

            return null;
        }

        private static Tuple<UpdatedAlarmLine, AlarmStatisticUpdate> UpdateComment(DatabaseCommand cmd, Guid id, string value, string author, DateTime time)
        {
            if (cmd != null)
            {
                cmd.CommandText = "[Central].[UpdateAlarmComment]";

                // The comment parameter has size -1, as @text has in the multi-field Write,
                // instead of the 110 used for names.
                var parameters = new[]
                {
                    new DatabaseParameter("@id", SqlDbType.NVarChar, 40) { Value = id.ToString() },
                    new DatabaseParameter("@comment", SqlDbType.NVarChar, -1) { Value = value },
                    new DatabaseParameter("@author", SqlDbType.NVarChar, 110) { Value = author },
                    new DatabaseParameter("@time", SqlDbType.DateTime) { Value = time },
                    new DatabaseParameter("@aId", SqlDbType.Int) { Direction = ParameterDirection.Output }
                };

                cmd.AddParameters(parameters);

                return new Tuple<UpdatedAlarmLine, AlarmStatisticUpdate>(ReadUpdatedLine(cmd), null);
            }

            return null;
        }

        private static Tuple<UpdatedAlarmLine, AlarmStatisticUpdate> UpdateAssignedTo(DatabaseCommand cmd, Guid id, string value, string author, DateTime time)
        {
            if (cmd != null)
            {
                // The value is sent as the new assignee, with no DBNull mapping, so a null value
                // goes in as the parameter's Value unchanged.
                cmd.CommandText = "[Central].[UpdateAlarmAssignedTo]";

                var parameters = new[]
                {
                    new DatabaseParameter("@id", SqlDbType.NVarChar, 40) { Value = id.ToString() },
                    new DatabaseParameter("@AssignedTo", SqlDbType.NVarChar, 110) { Value = value },
                    new DatabaseParameter("@author", SqlDbType.NVarChar, 110) { Value = author },
                    new DatabaseParameter("@time", SqlDbType.DateTime) { Value = time },
                    new DatabaseParameter("@aId", SqlDbType.Int) { Direction = ParameterDirection.Output }
                };

                cmd.AddParameters(parameters);

                return new Tuple<UpdatedAlarmLine, AlarmStatisticUpdate>(ReadUpdatedLine(cmd), null);
            }

            return null;
        }

        private static Tuple<UpdatedAlarmLine, AlarmStatisticUpdate> UpdateReasonCode(DatabaseCommand cmd, Guid id, string value, string author, DateTime time)
        {
            if (cmd != null)
            {
                // The reason code is passed as text of size 110, the same width the object-wide
                // Write uses for its close reason.
                cmd.CommandText = "[Central].[UpdateAlarmReasonCode]";

                var parameters = new[]
                {
                    new DatabaseParameter("@id", SqlDbType.NVarChar, 40) { Value = id.ToString() },
                    new DatabaseParameter("@reason", SqlDbType.NVarChar, 110) { Value = value },
                    new DatabaseParameter("@author", SqlDbType.NVarChar, 110) { Value = author },
                    new DatabaseParameter("@time", SqlDbType.DateTime) { Value = time },
                    new DatabaseParameter("@aId", SqlDbType.Int) { Direction = ParameterDirection.Output }
                };

                cmd.AddParameters(parameters);

                return new Tuple<UpdatedAlarmLine, AlarmStatisticUpdate>(ReadUpdatedLine(cmd), null);
            }

            return null;
        }

        /// <summary>
        /// Returns the first row whose line can be read and skips rows that read as null; the using
        /// block disposes the reader on that early return. Unlike ReadLineAndStatistics, it keeps
        /// the first match rather than the last.
        /// </summary>
        private static UpdatedAlarmLine ReadUpdatedLine(DatabaseCommand cmd)
        {
            if (cmd != null)
            {
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var line = AlarmHandlerHelper.ReadAlarmLine(reader);
                        if (line != null)
                        {
                            return new UpdatedAlarmLine(line, false);
                        }
                    }
                }
            }

            // Reached when cmd is null, when no rows are returned, or when every row reads as
            // null.
            return null;
        }
    }
}
