/*
 * Removes expired events by running the stored procedure [Central].[Event_DeleteExpired].
 * DeleteExpired passes a threshold percentage. UpdateRetention instead passes the event type to
 * group mapping, per-type and per-group retention days, and a default retention. Both paths go
 * through ExecuteDeleteExpired. It clones the parameters for each command, runs with no time
 * limit, and returns the procedure's @deletePerformed output bit. A DatabaseException is logged
 * and reported as false.
 */
using Microsoft.Extensions.Logging;

using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using VideoOS.Utilities.Database;

using VideoOS.EventServer.Common.Domain.Config;
using DBConnectionManager = VideoOS.EventServer.Common.Infrastructure.Repository.DBConnectionManager;

using VideoOS.EventServer.Events.Domain.Repository;
using VideoOS.EventServer.Events.Domain.Retention;

namespace VideoOS.EventServer.Events.Infrastructure.Repository
{
    public sealed class EventCleanUpRepository : IEventRetentionRepository
    {
        private readonly ILogger _logger;

        public EventCleanUpRepository(ILogger logger)
        {
            _logger = logger;
        }

        public bool DeleteExpired(int truncatePercentageLimit)
        {
            var dbParameters = new[] {
                    new DatabaseParameter("@thresholdPercentage", SqlDbType.TinyInt) { Value = truncatePercentageLimit }
            };

            return ExecuteDeleteExpired(dbParameters);
        }

        public bool UpdateRetention(IEventRetentionConfig eventRetentionConfig, IConfigFilterManager configFilterManager)
        {
            var retentions = eventRetentionConfig.AllEventRetentions;

            // Retention days are capped at Int16.MaxValue because the tables use short columns and
            // the default is sent as SmallInt.
            var eventTypeRetentionsEnumerable = retentions.EventTypeRetentions
                .Select(r => new KeyValuePair<Guid, int>(r.Id, RestrictRetention(r.RetentionDays)));
            var eventGroupRetentionsEnumerable = retentions.EventGroupRetentions
                .Select(r => new KeyValuePair<Guid, int>(r.Id, RestrictRetention(r.RetentionDays)));

            // The tables are disposed after ExecuteDeleteExpired returns, which is after the
            // command has run, since the call is synchronous.
            using (DataTable eventTypeGroupMapping
                = TableFromKeyValuePairs(configFilterManager.AllEventTypeGroups, "Id", "GroupId"))
            using (DataTable eventTypeRetention
                = TableFromKeyValuePairs(eventTypeRetentionsEnumerable, "Id", "RetentionDays", valueColumnType: typeof(short)))
            using (DataTable eventGroupRetention
                = TableFromKeyValuePairs(eventGroupRetentionsEnumerable, "Id", "RetentionDays", valueColumnType: typeof(short)))
            {
                var defaultRetention = retentions.DefaultRetention;

                var dbParameters = new[] {
                    new DatabaseParameter("@eventTypeGroupMapping", SqlDbType.Structured) { Value = eventTypeGroupMapping },
                    new DatabaseParameter("@eventTypeRetention", SqlDbType.Structured) { Value = eventTypeRetention },
                    new DatabaseParameter("@eventGroupRetention", SqlDbType.Structured) { Value = eventGroupRetention },
                    new DatabaseParameter("@defaultRetention", SqlDbType.SmallInt) { Value = RestrictRetention(defaultRetention) }
                };

                return ExecuteDeleteExpired(dbParameters);
            }
        }

        bool ExecuteDeleteExpired(DatabaseParameter[] inputParams)
        {
            bool deletePerformed = false;

            try
            {
                DBConnectionManager.SqlConnectionManager.ExecuteRetryable(
                    connection =>
                    {
                        using (var command = connection.CreateCommand("[Central].[Event_DeleteExpired]"))
                        {
                            // A CommandTimeout of 0 lets the delete run with no time limit.
                            command.CommandType = CommandType.StoredProcedure;
                            // This is quite important...
                            command.CommandTimeout = 0;

                            // Each command built by this lambda gets new parameter objects, while
                            // their Value, including any DataTable, stays shared with inputParams.
                            var dbParameters = inputParams.Select(param => param.Clone()).ToArray();

                            command.AddParameters(dbParameters);
                            command.AddParameter(new DatabaseParameter("@deletePerformed", SqlDbType.Bit)
                            {
                                Direction = ParameterDirection.Output
                            });

                            command.ExecuteNonQuery();

                            // The output parameter is read only after ExecuteNonQuery, when the
                            // procedure has set it.
                            deletePerformed = (bool)command.Parameters.Single(p => p.ParameterName == "@deletePerformed").Value;
                        }
                    });
            }
            catch (DatabaseException ex)
            {
                // Only a DatabaseException is caught here; the method then returns false, and
                // other exceptions reach the caller.
                _logger.LogError("Failed to delete expired events. Exception: " + ex.Message);
            }

            return deletePerformed;
        }

        /// <summary>
        /// Builds a two-column table with one row per pair. Column types default to the generic
        /// arguments unless overridden; RetentionDays, for example, is given short columns for int
        /// values. On success the caller owns and disposes the table; on failure it is disposed
        /// before the exception is rethrown.
        /// </summary>
        static DataTable TableFromKeyValuePairs<T1, T2>(
            IEnumerable<KeyValuePair<T1, T2>> keyValuePairs,
            string keyColumnName,
            string valueColumnName,
            Type keyColumnType = null,
            Type valueColumnType = null)
        {
            var ret = new DataTable();

            try
            {
                // An invariant locale keeps the table's culture-dependent handling the same on
                // every machine.
                ret.Locale = CultureInfo.InvariantCulture;

                ret.Columns.Add(keyColumnName, keyColumnType ?? typeof(T1));
                ret.Columns.Add(valueColumnName, valueColumnType ?? typeof(T2));

                foreach (var pair in keyValuePairs)
                {
                    var row = ret.NewRow();

                    row[keyColumnName] = pair.Key;
                    row[valueColumnName] = pair.Value;

                    ret.Rows.Add(row);
                }

                return ret;
            }
            catch
            {
                ret.Dispose();
                throw;
            }
        }

        private static int RestrictRetention(int retention)
        {
            // For example, 40000 becomes 32767 and 30 stays 30.
            return (retention <= Int16.MaxValue) ? retention : Int16.MaxValue;
        }
    }
}
