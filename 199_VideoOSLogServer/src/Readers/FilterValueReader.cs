/*
 * Looks up the selectable values for each requested filter type by running one stored procedure
 * per type and collecting the results in a dictionary keyed by type. The untimed overload names
 * the procedure after the type alone. The time-ranged overload uses a procedure with Timestamp in
 * its name and passes the from and to times, except for Category and SourceType, which always use
 * the untimed procedure. When a ranged procedure is missing, the ranged overload falls back to the
 * untimed overload for that type and every later one.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using System.Threading.Tasks;
using VideoOS.LogServer.DB;
using VideoOS.LogServer.DB.ColumnParsers;
using VideoOS.LogServer.WebService.DataContracts;

namespace VideoOS.LogServer.Readers
{
    internal class FilterValueReader : IFilterValueReader
    {
        private readonly IStoredProcedureQueryHandler _storedProcedureQueryHandler;
        private readonly ITimeoutConfiguration _timeoutConfiguration;

        public FilterValueReader(IStoredProcedureQueryHandler storedProcedureQueryHandler, ITimeoutConfiguration timeoutConfiguration)
        {
            _storedProcedureQueryHandler = storedProcedureQueryHandler ?? throw new ArgumentNullException(nameof(storedProcedureQueryHandler));
            _timeoutConfiguration = timeoutConfiguration ?? throw new ArgumentNullException(nameof(timeoutConfiguration));
        }

        /// <inheritdoc/>
        public async Task<IDictionary<FilterType, IEnumerable<FilterValue>>> GetFilterValuesAsync(string language, LogType logType, IEnumerable<FilterType> filterTypes)
        {
            var filterValues = new Dictionary<FilterType, IEnumerable<FilterValue>>();

            // Types are queried one after another, each awaited; an empty input returns an empty
            // dictionary without querying, and a repeated type runs again, with its later result
            // overwriting the earlier entry.
            foreach (FilterType filterType in filterTypes)
            {
                // The procedure name is built from the enum name, so FilterType.Category maps to
                // LogServer.ReadFilterValuesCategory, and each enum member used needs a matching
                // procedure.
                filterValues[filterType] = await _storedProcedureQueryHandler.QueryWithParameters(
                    $"LogServer.ReadFilterValues{filterType.ToString()}",
                    new[]
                    {
                        new SqlParameter("Language", language),
                        new SqlParameter("LogTypeId", (int)logType)
                    },
                    new FilterValueColumnParser(),
                    _timeoutConfiguration.FilterValuesReadTimeout).ConfigureAwait(false);
            }

            return filterValues;
        }

        /// <inheritdoc/>
        public async Task<IDictionary<FilterType, IEnumerable<FilterValue>>> GetFilterValuesAsync(
            string language
            , LogType logType
            , DateTime fromTime
            , DateTime toTime
            , IEnumerable<FilterType> filterTypes
        )
        {
            var filterValues = new Dictionary<FilterType, IEnumerable<FilterValue>>();
            // Starts true and can only turn false, so once one ranged procedure is missing, no
            // later type in this call tries a ranged one.
            bool isTimestampQuery = true;

            foreach (FilterType filterType in filterTypes)
            {
                try
                {
                    // Category and SourceType values are read without the time range even while
                    // ranged queries are still being tried.
                    if (!isTimestampQuery || filterType == FilterType.Category || filterType == FilterType.SourceType)
                    {
                        filterValues[filterType] = await _storedProcedureQueryHandler.QueryWithParameters(
                            $"LogServer.ReadFilterValues{filterType.ToString()}",
                            new[]
                            {
                                new SqlParameter("Language", language),
                                new SqlParameter("LogTypeId", (int)logType)
                            },
                            new FilterValueColumnParser(),
                            _timeoutConfiguration.FilterValuesReadTimeout).ConfigureAwait(false);
                        continue;
                    }

                    filterValues[filterType] = await _storedProcedureQueryHandler.QueryWithParameters(
                        $"LogServer.ReadFilterValuesTimestamp{filterType.ToString()}",
                        new[]
                        {
                            new SqlParameter("Language", language),
                            new SqlParameter("LogTypeId", (int)logType),
                            new SqlParameter("ClientTimestampUtcFrom", fromTime),
                            new SqlParameter("ClientTimestampUtcTo", toTime)
                        },
                        new FilterValueColumnParser(),
                        _timeoutConfiguration.FilterValuesReadTimeout).ConfigureAwait(false);
                }
                catch (SqlException exception) when (exception.Number == 2812)
                {
                    // The type whose ranged procedure was missing, and every later type, is read
                    // with the untimed procedure.
                    isTimestampQuery = false;
                    // The fallback reuses the untimed overload for just this one type; if that
                    // call fails too, its exception leaves this method.
                    filterValues[filterType] = (await GetFilterValuesAsync(language, logType, new[] { filterType })
                        .ConfigureAwait(false))[filterType];
                }
            }

            return filterValues;
        }
    }
}
