/*
 * Auto-closes one alarm by running the Central.AutoCloseAlarm stored procedure with the source
 * object, alarm definition, message, reason and time. It turns the returned row into an updated
 * alarm line and a statistic update that records the old and new state. Database failures are
 * logged and rethrown as an AlarmServiceFaultException of the Database type.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Data;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.Utilities.Database;

namespace VideoOS.EventServer.Alarms.Infrastructure.Repository
{
    /// <summary>
    /// The alarm auto close handler.
    /// </summary>
    public class AlarmAutoCloseHandler : IAlarmAutoCloseHandler
    {
        private readonly ILogger _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmAutoCloseHandler"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        public AlarmAutoCloseHandler(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Auto close a specific alarm according to a certain event
        /// </summary>
        /// <param name="objectId">The soure object id.</param>
        /// <param name="alarmDefinitionId">The alarm definition id.</param>
        /// <param name="messageId">The message id.</param>
        /// <param name="reason">The reason.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <returns>A tuple consisting of altered alarm line, if any and the alarm statistics.</returns>
        public Tuple<UpdatedAlarmLine, AlarmStatisticUpdate> AutoCloseAlarm(Guid objectId, Guid alarmDefinitionId, Guid messageId, string reason, DateTime timestamp)
        {
            try
            {
                // The command is built and run inside the delegate passed to ExecuteRetryable,
                // which supplies the connection; the tuple the delegate returns is the method's
                // result.
                return DBConnectionManager.SqlConnectionManager.ExecuteRetryable<Tuple<UpdatedAlarmLine, AlarmStatisticUpdate>>(
                    connection =>
                    {
                        using (var command = connection.CreateCommand("[Central].[AutoCloseAlarm]"))
                        {
                            command.CommandType = CommandType.StoredProcedure;
                            // The three Guids are sent as their string form in 40-character
                            // NVarChar parameters rather than as uniqueidentifier values.
                            command.AddParameters(
                                new DatabaseParameter("@id", SqlDbType.NVarChar, 40) { Value = objectId.ToString() },
                                new DatabaseParameter("@alarmDefId", SqlDbType.NVarChar, 40) { Value = alarmDefinitionId.ToString() },
                                new DatabaseParameter("@messageId", SqlDbType.NVarChar, 40) { Value = messageId.ToString() },
                                new DatabaseParameter("@reason", SqlDbType.NVarChar, 110) { Value = reason },
                                new DatabaseParameter("@time", SqlDbType.DateTime) { Value = timestamp },
                                new DatabaseParameter("@aId", SqlDbType.Int) { Direction = ParameterDirection.Output });
                            // Both results stay null when the procedure returns no rows, or when
                            // ReadAlarmLine yields null for every row, so callers get a tuple of
                            // two nulls.
                            UpdatedAlarmLine alarmline = null;
                            AlarmStatisticUpdate statisticLine = null;
                            using (var dataReader = command.ExecuteReader())
                            {
                                // Each row with a readable alarm line overwrites both results, so
                                // when several rows come back only the last one is returned.
                                while (dataReader.Read())
                                {
                                    var al = AlarmHandlerHelper.ReadAlarmLine(dataReader);
                                    if (al != null)
                                    {
                                        int updatedState = al.State;
                                        // -1 marks an unknown previous state; it is kept when the
                                        // OldState column is NULL, for example for a row with no
                                        // prior state recorded.
                                        int oldState = -1;
                                        if (!dataReader.IsDBNull(dataReader.GetOrdinal("OldState")))
                                        {
                                            oldState = dataReader.GetInt16(dataReader.GetOrdinal("OldState"));
                                        }
                                        // The statistic update pairs the state before the close
                                        // with the state read from the row, keyed by the row's
                                        // source id and the given alarm definition.
                                        statisticLine = new AlarmStatisticUpdate(al.SourceId, oldState, updatedState, alarmDefinitionId);
                                        // The false flag here contrasts with the true flag used
                                        // for rows returned by the DeleteAlarms procedure.
                                        alarmline = new UpdatedAlarmLine(al, false);

                                    }
                                }
                            }
                            return new Tuple<UpdatedAlarmLine, AlarmStatisticUpdate>(alarmline, statisticLine);
                        }
                    });
            }
            catch (Exception e)
            {
                // The logged text and the fault message carry only e.Message, not the exception
                // object itself.
                _logger.LogError($"Failed to auto close alarm with id = {alarmDefinitionId} and message id = {messageId}. Exception: {e.Message}");
                throw new AlarmServiceFaultException($"Failed to auto close alarm with id = {alarmDefinitionId} and message id = {messageId}. Exception: {e.Message}", AlarmFaultType.Database);
            }
        }
    }
}
