/*
 * Reads and updates alarm management-timeout state in the database through two stored procedures,
 * each run inside a callback passed to the shared connection manager's ExecuteRetryable.
 * GetAlarmsTimeout sends an alarm definition id, a timeout and a rule type, then collects the
 * returned rows as pairs of alarm id and object id. SetAlarmTimeout marks one alarm's management
 * timeout as handled. Any exception is logged and replaced by an AlarmServiceFaultException, which
 * does not carry the original exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.Utilities.Database;

namespace VideoOS.EventServer.Alarms.Infrastructure.Repository
{
    public sealed class AlarmTimeoutRepository : IAlarmTimeoutRepository
    {
        private readonly ILogger _logger;

        public AlarmTimeoutRepository(ILogger logger)
        {
            _logger = logger;
        }

        public IEnumerable<Tuple<int, string>> GetAlarmsTimeout(string alarmDefinitionId, int timeout, string ruleType)
        {
            try
            {
                return DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                {
                    // The list is created inside the callback, so every run of the callback starts
                    // empty and never keeps rows from an earlier run.
                    var result = new List<Tuple<int, string>>();
                    using (var command = connection.CreateCommand("[Central].[GetManageTimeoutAlarms]"))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        // The assignments below fill these parameters by position: 0 is
                        // AlarmDefId, 1 is Timeout and 2 is RuleType. Reordering the array means
                        // changing those indexes too.
                        var parameters = new[]
                            {
                                new DatabaseParameter("AlarmDefId", SqlDbType.NVarChar, 40),
                                new DatabaseParameter("Timeout", SqlDbType.Int),
                                new DatabaseParameter("RuleType", SqlDbType.NVarChar, 40),
                                
                            };

                        parameters[0].Value = alarmDefinitionId;
                        parameters[1].Value = timeout;
                        parameters[2].Value = ruleType;

                        command.AddParameters(parameters);

                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Columns are found by name, so the procedure's result must have
                                // an int Alarm_T001_ID and a string ObjectId. A NULL in either
                                // column throws and surfaces as the fault below.
                                var alarmId = reader.GetInt32(reader.GetOrdinal("Alarm_T001_ID"));
                                var objectId = reader.GetString(reader.GetOrdinal("ObjectId"));

                                result.Add(new Tuple<int, string>(alarmId, objectId));
                            }
                        }
                    }

                    return result;
                });
            }
            catch (Exception e)
            {
                // Only the exception message is logged, not its stack trace.
                _logger.LogError($"AlarmTimeoutRepository, Failed to get alarms with manage timeouts from database. Exception: {e.Message}");
                throw new AlarmServiceFaultException("Failed to get alarms with manage timeouts from database.", AlarmFaultType.NotUsedFault);
            }
        }

        public void SetAlarmTimeout(int alarmId)
        {
            try
            {
                DBConnectionManager.SqlConnectionManager.ExecuteRetryable(connection =>
                {
                    using (var command = connection.CreateCommand("Central.SetManagementTimeoutHandled"))
                    {
                        command.CommandType = CommandType.StoredProcedure;

                        command.AddParameter("AlarmId", SqlDbType.Int, alarmId);
                        
                        // The affected-row count is ignored, so an unknown alarm id does not raise
                        // an error here.
                        command.ExecuteNonQuery();
                    }
                });
            }
            catch (Exception e)
            {
                _logger.LogError($"AlarmTimeoutRepository, Setting alarm to managed failed. Exception: {e.Message}");
                throw new AlarmServiceFaultException("Failed to set alarm to managed in database.", AlarmFaultType.NotUsedFault);
            }
        }
    }
}
