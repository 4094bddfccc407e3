/*
 * Shared logic for the typed log readers: counting and paging log lines through stored procedures
 * within a time range, with or without extra name-value filters. StartQuerySessionAsync stores the
 * filters and language on the instance, so it must run before any fetch; a later start replaces
 * the stored criteria. Both the count and the fetch rebuild the filter table from those stored
 * filters and use the WithFilters procedure when the table is not null. Subclasses supply the line
 * type and the column parser through the protected fetch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.LogServer.DB;
using VideoOS.LogServer.DB.ColumnParsers;
using VideoOS.LogServer.PerformanceCounters;
using VideoOS.LogServer.Readers.Data;

namespace VideoOS.LogServer.Readers
{
    internal abstract class LogReaderBase : ILogReader
    {
        private readonly IStoredProcedureQueryHandler _storedProcedureQueryHandler;
        private readonly IPerformanceCountersHandler _performanceCountersHandler;
        private readonly ITimeoutConfiguration _timeoutConfiguration;

        private QueryFilters _filters;
        private string _languageCode;

        public LogReaderBase(IStoredProcedureQueryHandler storedProcedureQueryHandler, IPerformanceCountersHandler performanceCountersHandler, ITimeoutConfiguration timeoutConfiguration)
        {
            _storedProcedureQueryHandler = storedProcedureQueryHandler ?? throw new ArgumentNullException(nameof(storedProcedureQueryHandler));
            _performanceCountersHandler = performanceCountersHandler ?? throw new ArgumentNullException(nameof(performanceCountersHandler));
            _timeoutConfiguration = timeoutConfiguration ?? throw new ArgumentNullException(nameof(timeoutConfiguration));
        }

        /// <inheritdoc/>
        public async Task<StartQuerySessionResult> StartQuerySessionAsync(QueryFilters filters, string language)
        {
            // Kept for the fetch calls that follow, since the fetch methods take only paging
            // arguments.
            _filters = filters;
            _languageCode = language;

            DataTable filterTable = GetFilterTable();

            // A null table means no filters were given, so the plain count procedure runs;
            // otherwise the filter table is passed as an extra parameter.
            int instanceCount = filterTable == null
                ? await _storedProcedureQueryHandler.QueryInstanceCount("LogServer.ReadMessageInstanceCountByClientTimestamp", GetReadMessageInstanceCountParams(), _timeoutConfiguration.LogsReadTimeout).ConfigureAwait(false)
                : await _storedProcedureQueryHandler.QueryInstanceCount("LogServer.ReadMessageInstanceCountByClientTimestampWithFilters", GetReadMessageInstanceCountWithFiltersParams(filterTable), _timeoutConfiguration.LogsReadTimeout).ConfigureAwait(false);

            // The session id is a fresh Guid made here, not by the database; QuerySessionLogReader
            // pairs it with this reader in its cache.
            return new StartQuerySessionResult
            {
                QuerySessionId = Guid.NewGuid(),
                TotalLoglinesCount = instanceCount
            };
        }

        /// <inheritdoc/>
        public abstract Task<IEnumerable<T>> FetchLoglinesAsync<T>(int batchSize, int offset) where T : LoglineBase;

        /// <summary>
        /// Use a querry to read.
        /// </summary>
        protected async Task<IEnumerable<T>> FetchLoglinesAsync<T>(int batchSize, int offset, IColumnParser<T> columnParser) where T : LoglineBase
        {
            // Rebuilt on every batch from the filters saved at session start, so paging uses the
            // same criteria as the count.
            DataTable filterTable = GetFilterTable();

            IEnumerable<T> results = filterTable == null
                ? await _storedProcedureQueryHandler.QueryWithParameters("LogServer.ReadMessageInstancesByClientTimestamp", GetReadMessageInstancesParams(batchSize, offset), columnParser, _timeoutConfiguration.LogsReadTimeout).ConfigureAwait(false)
                : await _storedProcedureQueryHandler.QueryWithParameters("LogServer.ReadMessageInstancesByClientTimestampWithFilters", GetReadMessageInstancesWithFiltersParams(batchSize, offset, filterTable), columnParser, _timeoutConfiguration.LogsReadTimeout).ConfigureAwait(false);

            // Adds the number of lines returned in this batch; an empty batch adds zero.
            _performanceCountersHandler.ReadingFrequencyCounter.IncrementBy(results.Count());
            return results;
        }

        /// <summary>
        /// Constructs the parameters passed to the `ReadMessageInstanceCountByClientTimestamp` SQL stored procedure.
        /// </summary>
        private SqlParameter[] GetReadMessageInstanceCountParams()
        {
            return new[]
            {
                new SqlParameter("LogTypeId", (int)_filters.LogType),
                new SqlParameter("ClientTimestampUtcFrom", _filters.FromTime),
                new SqlParameter("ClientTimestampUtcTo", _filters.ToTime)
            };
        }

        /// <summary>
        /// Constructs the parameters passed to the `ReadMessageInstancesByClientTimestamp` SQL stored procedure.
        /// </summary>
        private SqlParameter[] GetReadMessageInstancesParams(int batchSize, int offset)
        {
            // Adds the language code and the paging values to the three count parameters; the
            // language is sent only when reading lines, not when counting.
            return new[]
            {
                new SqlParameter("LogTypeId", (int)_filters.LogType),
                new SqlParameter("LanguageCode", _languageCode),
                new SqlParameter("ClientTimestampUtcFrom", _filters.FromTime),
                new SqlParameter("ClientTimestampUtcTo", _filters.ToTime),
                new SqlParameter("BatchSize", batchSize),
                new SqlParameter("Offset", offset)
            };
        }

        /// <summary>
        /// Constructs the parameters passed to the `ReadMessageInstanceCountByClientTimestampWithFilters` SQL stored procedure.
        /// </summary>
        private SqlParameter[] GetReadMessageInstanceCountWithFiltersParams(DataTable filterTable)
        {
            // Appends the table-valued Filters parameter after the count parameters, which keep
            // their order.
            return GetReadMessageInstanceCountParams().Union(new[]
            {
                new SqlParameter
                {
                    // Structured marks a table-valued parameter, and its TypeName comes from the
                    // DataTable's name, so the name set in GetFilterTable must match the table
                    // type the procedure expects.
                    ParameterName = "Filters",
                    Value = filterTable,
                    SqlDbType = SqlDbType.Structured,
                    TypeName = filterTable.TableName
                }
            }).ToArray();
        }

        /// <summary>
        /// Constructs the parameters passed to the `ReadMessageInstancesByClientTimestampWithFilters` SQL stored procedure.
        /// </summary>
        private SqlParameter[] GetReadMessageInstancesWithFiltersParams(int batchSize, int offset, DataTable filterTable)
        {
            // Same as the count variant but built on the paging parameters, so the procedure
            // receives the language, batch size and offset as well as the filters.
            return GetReadMessageInstancesParams(batchSize, offset).Union(new[]
            {
                new SqlParameter
                {
                    ParameterName = "Filters",
                    Value = filterTable,
                    SqlDbType = SqlDbType.Structured,
                    TypeName = filterTable.TableName
                }
            }).ToArray();
        }

        /// <summary>
        /// Create a DataTable with the filters in a format accepted by the stored procedure.
        /// </summary>
        /// <returns>Filter table if any filters are available, otherwise <c>null</c>.</returns>
        private DataTable GetFilterTable()
        {
            // A null or empty filter list yields null, which the callers treat as the signal to
            // use the procedures without filters.
            if (_filters.Filters == null || _filters.Filters.Count() < 1)
            {
                return null;
            }

            var table = new DataTable("LogServer.MessageFilterTable")
            {
                Locale = CultureInfo.InvariantCulture,
                Columns =
                {
                    "Name",
                    "Value"
                }
            };

            foreach (var filter in _filters.Filters)
            {
                // Each filter becomes one row keyed by its enum name; for example, two Category
                // filters give two rows both named Category, each with its own value.
                table.Rows.Add(filter.FilterType.ToString(), filter.Value);
            }

            return table;
        }
    }
}
