/*
 * Loads alarm counts per state from the [Central].[GetAlarmStatistics] stored procedure and groups
 * them by source object. The rows are read in a single pass into a dictionary keyed by object id.
 * The result holds one StatisticsPerDevice for each distinct object id and one Statistic for each
 * row that has an object id. A row that fails to read aborts the call with a Read fault; other
 * database failures become DbRead faults.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using VideoOS.Event.Server.Alarm;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    /// <summary>
    /// Handler for alarm statistics related calls towards the database.
    /// </summary>
    public static class AlarmStatisticsHandler
    {
        /// <summary>
        /// Read alarm statistics from the database.
        /// </summary>
        /// <returns>List of alarm statistics per device</returns>
        public static IEnumerable<StatisticsPerDevice> ReadFromAlarmTable()
        {
            // Keyed by object id so that rows for the same device merge into one entry.
            var alarmStatisticsByDevice = new Dictionary<Guid, StatisticsPerDevice>();

            using (var connection = VideoOS.EventServer.Utils.DBConnectionManager.OpenConnection())
            {
                if (connection.State == ConnectionState.Broken || connection.State == ConnectionState.Closed)
                    throw new AlarmServiceFaultException("Database connection fault", AlarmFaultType.DbConnection);

                using (var cmd = new SqlCommand("[Central].[GetAlarmStatistics]", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Provide unlimited duration for query
                    cmd.CommandTimeout = 0;
                    
                    try
                    {
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                try
                                {
                                    // These defaults stand in for null columns: a null ObjectId
                                    // keeps Guid.Empty and the row is dropped below, a null State
                                    // becomes -1 and a null Count becomes 0.
                                    Guid objectIdGuid = Guid.Empty;
                                    int alarmState = -1;
                                    int count = 0;

                                    if (!reader.IsDBNull(reader.GetOrdinal("ObjectId")))
                                    {
                                        // ObjectId is stored as text and parsed here; text that is
                                        // not a valid Guid throws, and the row catch turns that
                                        // into a Read fault.
                                        objectIdGuid = new Guid(reader.GetString(reader.GetOrdinal("ObjectId")));
                                    }

                                    if (!reader.IsDBNull(reader.GetOrdinal("State")))
                                    {
                                        alarmState = reader.GetInt16(reader.GetOrdinal("State"));
                                    }

                                    if (!reader.IsDBNull(reader.GetOrdinal("Count")))
                                    {
                                        count = reader.GetInt32(reader.GetOrdinal("Count"));
                                    }

                                    if (objectIdGuid != Guid.Empty)
                                    {
                                        StatisticsPerDevice deviceStatistics;
                                        var statistic = new Statistic(alarmState, StatisticType.State, count);

                                        // Rows (A, state 1, count 5), (A, state 4, count 2) and
                                        // (B, state 1, count 3) give two entries: A with
                                        // statistics for states 1 and 4, and B with one for state
                                        // 1. The existing list is copied with the new statistic
                                        // appended and assigned back, not added to in place.
                                        if (alarmStatisticsByDevice.TryGetValue(objectIdGuid, out deviceStatistics))
                                        {
                                            var deviceStatisticsList = new List<Statistic>(deviceStatistics.Statistics) { statistic };
                                            deviceStatistics.Statistics = deviceStatisticsList;
                                        }
                                        else
                                        {
                                            deviceStatistics = new StatisticsPerDevice(objectIdGuid, new List<Statistic> { statistic });
                                        }

                                        // Storing is needed for a new device; for an existing one
                                        // it writes the same object back again.
                                        alarmStatisticsByDevice[objectIdGuid] = deviceStatistics;                                        
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.Error("StatisticsHandler", "Reading alarm statistics from database failed. Exception: " + ex.Message);
                                    throw new AlarmServiceFaultException("Reading statistics failed", AlarmFaultType.Read);
                                }
                            }
                        }
                        // When no row carries an object id, the result is an empty collection, not
                        // null.
                        return alarmStatisticsByDevice.Values;
                    }
                    catch (Exception ex)
                    {
                        if (ex is AlarmServiceFaultException)
                            throw;

                        Log.Error("StatisticsHandler", "Reading alarm statistics from database failed. Exception: " + ex.Message);
                        throw new AlarmServiceFaultException("Reading alarm statistics failed", AlarmFaultType.DbRead);
                    }
                }
            }
        }
    }
}
