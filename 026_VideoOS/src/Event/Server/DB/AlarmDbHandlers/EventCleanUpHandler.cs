/*
 * Deletes expired events by running the Event_DeleteExpired stored procedure in one of two modes.
 * DeleteExpired passes a percentage threshold, while UpdateRetention passes retention settings as
 * table-valued parameters built from the retention configuration and the event type to group
 * mapping. Both go through ExecuteDeleteExpired, which adds an output flag saying whether anything
 * was deleted and returns it, or false when the connection or the SQL call fails. Retention day
 * counts are capped at Int16.MaxValue before they are sent so they fit the 16-bit columns and
 * parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using VideoOS.EventServer.DB;
using VideoOS.EventServer.Utils;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Event.Server.Alarm;
using VideoOS.Event.Server.Config;
using VideoOS.Event.Server.WebService.Configuration;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Events.Domain.Retention;
using EventRetentions = VideoOS.EventServer.Events.Domain.Retention.EventRetentions;

namespace VideoOS.Event.Server.DB.AlarmDbHandlers
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    internal static class EventCleanUpHandler
    {
        /// <summary>
        /// The value is sent as a TinyInt, so truncatePercentageLimit has to fit the range 0 to
        /// 255.
        /// </summary>
        public static bool DeleteExpired(int truncatePercentageLimit)
        {
            var inputParams = new[]
            {
                new SqlParameter("@thresholdPercentage", SqlDbType.TinyInt)
                {
                    Value = truncatePercentageLimit
                }
            };

            return ExecuteDeleteExpired(inputParams);
        }

        public static bool UpdateRetention(IEventRetentionConfig eventRetentionConfig, IConfigFilterManager configFilterManager)
        {
            EventRetentions eventRetentions = eventRetentionConfig.AllEventRetentions;

            // These Select projections are lazy and run only when TableFromKeyValuePairs
            // enumerates them; the cap from RestrictRetention keeps every value within the Int16
            // value column of the tables.
            var eventTypeRetentions = eventRetentions.EventTypeRetentions.Select(
                r => new KeyValuePair<Guid, int>(r.Id, RestrictRetention(r.RetentionDays)));
            var eventGroupRetentions = eventRetentions.EventGroupRetentions.Select(
                r => new KeyValuePair<Guid, int>(r.Id, RestrictRetention(r.RetentionDays)));

            // The three DataTables are disposed when this block ends, which is after
            // ExecuteDeleteExpired has finished using them as parameter values.
            using (var eventTypeGroupMapping =
                TableFromKeyValuePairs(configFilterManager.AllEventTypeGroups, "Id", "GroupId"))
            using (var eventTypeUdt = TableFromKeyValuePairs(eventTypeRetentions, "Id", "RetentionDays", null, typeof(Int16)))
            using (var eventGroupUdt = TableFromKeyValuePairs(eventGroupRetentions, "Id", "RetentionDays", null, typeof(Int16)))
            {
                // The default retention is a plain SmallInt parameter capped the same way, so
                // 40000 days is sent as 32767.
                int defaultRetention = eventRetentions.DefaultRetention;
                var inputParams = new[]
                {
                    new SqlParameter("@eventTypeGroupMapping", SqlDbType.Structured)
                    {
                        Value = eventTypeGroupMapping
                    },
                    new SqlParameter("@eventTypeRetention", SqlDbType.Structured)
                    {
                        Value = eventTypeUdt
                    },
                    new SqlParameter("@eventGroupRetention", SqlDbType.Structured)
                    {
                        Value = eventGroupUdt
                    },
                    new SqlParameter("@defaultRetention", SqlDbType.SmallInt)
                    {
                        Value = RestrictRetention(defaultRetention)
                    }
                };

                return ExecuteDeleteExpired(inputParams);
            }
        }

        private static bool ExecuteDeleteExpired(SqlParameter[] inputParams)
        {
            bool deletePerformed = false;
            using (SqlConnection connection = DBConnectionManager.OpenConnection())
            {
                if (connection.State != ConnectionState.Broken && connection.State != ConnectionState.Closed)
                {
                    using (SqlCommand command = new SqlCommand("[Central].[Event_DeleteExpired]", connection))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        // A CommandTimeout of 0 removes the time limit, so a long delete is not
                        // cut off by the default 30-second command timeout.
                        command.CommandTimeout = 0;

                        command.Parameters.AddRange(inputParams);
                        // The output parameter is added after the caller's inputs and read back by
                        // name once the procedure has run.
                        command.Parameters.Add(
                            new SqlParameter("@deletePerformed", SqlDbType.Bit)
                            {
                                Direction = ParameterDirection.Output
                            });

                        // Only SqlException is caught and logged, leaving deletePerformed false;
                        // any other exception reaches the caller.
                        try
                        {
                            command.ExecuteNonQuery();

                            deletePerformed = (bool)command.Parameters["@deletePerformed"].Value;
                        }
                        catch (SqlException ex)
                        {
                            Log.Error("EventCleanUpHandler", "Failed to delete expired events. Exception: " + ex.Message);
                        }
                    }
                }
                else
                {
                    Log.Error("EventCleanUpHandler", "Failed to delete expired events. Sql connection failed to open");
                }
            }

            return deletePerformed;
        }

        /// <summary>
        /// Builds a two-column DataTable for a table-valued parameter from key/value pairs. Column
        /// types default to T1 and T2 and can be overridden, and each assigned value is converted
        /// to its column type. If building fails, the table is disposed before the exception is
        /// rethrown, so a partly built table never leaks to the caller.
        /// </summary>
        private static DataTable TableFromKeyValuePairs<T1, T2>(IEnumerable<KeyValuePair<T1, T2>> keyValuePairs, string keyColumnName, string valueColumnName, Type keyColumnType = null, Type valueColumnType = null)
        {
            var dataTable = new DataTable();
            try
            {
                // Invariant culture keeps the table's string comparison and sorting independent of
                // the machine's culture.
                dataTable.Locale = CultureInfo.InvariantCulture;
                dataTable.Columns.Add(keyColumnName, keyColumnType ?? typeof(T1));
                dataTable.Columns.Add(valueColumnName, valueColumnType ?? typeof(T2));

                foreach (KeyValuePair<T1, T2> pair in keyValuePairs)
                {
                    DataRow row = dataTable.NewRow();
                    row[keyColumnName] = pair.Key;
                    row[valueColumnName] = pair.Value;
                    dataTable.Rows.Add(row);
                }

                return dataTable;
            }
            catch
            {
                dataTable.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Caps a retention day count at Int16.MaxValue (32767) so it fits the 16-bit columns and
        /// parameter: 365 stays 365, 40000 becomes 32767. Values at or below the cap, negative ones
        /// included, are returned unchanged.
        /// </summary>
        private static int RestrictRetention(int retention)
        {
            const int maxRetention = Int16.MaxValue;
            return retention <= maxRetention ? retention : maxRetention;
        }
    }
}
