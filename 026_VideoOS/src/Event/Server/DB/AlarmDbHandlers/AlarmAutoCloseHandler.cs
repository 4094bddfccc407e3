/*
 * Asks the database to auto-close one alarm through the [Central].[AutoCloseAlarm] stored
 * procedure and turns the row it returns into two results. One is the updated alarm line; the
 * other is the state change that alarm statistics need. Both come back together in one tuple,
 * taken from the last row that reads into an alarm line. Connection faults and failures that are
 * already alarm service faults reach the caller unchanged; any other failure is logged and
 * rethrown as a DbRead fault.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using VideoOS.Event.Server.Alarm;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Event.Server.WebService.Alarm;
using FetchSession = VideoOS.Event.Server.Alarm.FetchSession;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    /// <summary>
    /// Handler for alarm auto close related calls towards the database.
    /// </summary>
    public static class AlarmAutoCloseHandler
    {
        /// <summary>
        /// Auto close an alarm.
        /// </summary>
        /// <param name="objectId">Object id.</param>
        /// <param name="alarmDefinitionId">Alarm definition id.</param>
        /// <param name="messageId">Message id.</param>
        /// <param name="timestamp">Timestamp.</param>
        /// <returns>Tuple with updated alarm and statistics</returns>
        public static Tuple<FetchSession.UpdatedAlarmLine, AlarmStatisticUpdate> AutoCloseAlarm(Guid objectId, Guid alarmDefinitionId, Guid messageId, DateTime timestamp)
        {
            using (var connection = VideoOS.EventServer.Utils.DBConnectionManager.OpenConnection())
            {
                // A connection that comes back broken or closed fails here with a DbConnection
                // fault, before any command is built.
                if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
                    throw new AlarmServiceFaultException("Database Connection fault", AlarmFaultType.DbConnection);

                using (var cmd = new SqlCommand("[Central].[AutoCloseAlarm]", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The ids are sent as text; a Guid's default string form is 36 characters, so
                    // the 40-character size holds it.
                    var parameters = new[] { new SqlParameter("@id", SqlDbType.NVarChar, 40),
                        new SqlParameter("@alarmDefId", SqlDbType.NVarChar, 40),
                        new SqlParameter("@messageId", SqlDbType.NVarChar, 40),
                        new SqlParameter("@time", SqlDbType.DateTime), 
                        new SqlParameter("@aId", SqlDbType.Int)
                    };
                    parameters[0].Value = objectId.ToString();
                    parameters[1].Value = alarmDefinitionId.ToString();
                    parameters[2].Value = messageId.ToString();
                    parameters[3].Value = timestamp;
                    parameters[4].Direction = ParameterDirection.Output;
                    cmd.Parameters.AddRange(parameters);

                    try
                    {
                        // Both results stay null when the procedure returns no row or no row reads
                        // into an alarm line, so callers must accept a tuple of two nulls.
                        FetchSession.UpdatedAlarmLine updatedAlarmLine = null;
                        AlarmStatisticUpdate alarmStatisticUpdate = null;

                        using (var reader = cmd.ExecuteReader())
                        {
                            // Each row overwrites both results, so when several rows come back
                            // only the last readable one is returned.
                            while (reader.Read())
                            {
                                AlarmLine alarmLine = AlarmHandlerHelper.ReadAlarmLine(reader);

                                if (alarmLine != null)
                                {
                                    int alarmState = alarmLine.State;
                                    // -1 marks an alarm with no previous state and stays when
                                    // OldState is null; for example, a row with State 4 and a null
                                    // OldState gives a statistic update from -1 to 4.
                                    int oldAlarmState = -1;

                                    if (!reader.IsDBNull(reader.GetOrdinal("OldState")))
                                    {
                                        oldAlarmState = reader.GetInt16(reader.GetOrdinal("OldState"));
                                    }
                                    alarmStatisticUpdate = new AlarmStatisticUpdate(alarmLine.SourceId, oldAlarmState, alarmState);
                                    // false is passed here, whereas the clean-up handler passes
                                    // true for lines it has deleted.
                                    updatedAlarmLine = new FetchSession.UpdatedAlarmLine(alarmLine, false);
                                }
                            }
                        }
                        return new Tuple<FetchSession.UpdatedAlarmLine, AlarmStatisticUpdate>(updatedAlarmLine, alarmStatisticUpdate);
                    }
                    catch (Exception ex)
                    {
                        // Faults this service has already typed pass through so that their fault
                        // type is not replaced by DbRead.
                        if (ex is AlarmServiceFaultException)
                            throw;

                        Log.Error("AlarmAutoCloseHandler", "Failed to auto close alarm with id = " + alarmDefinitionId + " and message id = " + messageId +
                                                            ". Exception: " + ex.Message);
                        throw new AlarmServiceFaultException("Failed to auto close alarm with id = " + alarmDefinitionId + " and message id = " + messageId +
                                                            ". Exception: " + ex.Message, AlarmFaultType.DbRead);
                    }
                }
            }
        }
    }
}
