using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.LogServer.Readers.Data;
using VideoOS.LogServer.WebService.DataContracts;
using LoglineBase = VideoOS.LogServer.Readers.Data.LoglineBase;
using QueryFilters = VideoOS.LogServer.Readers.Data.QueryFilters;

namespace VideoOS.LogServer.Readers
{
    /// <summary>
    /// Interface for reading logs.
    /// </summary>
    internal interface IQuerySessionLogReader
    {
        /// <summary>
        /// Starts a query session and retrieve logs from the database using the provided filters.
        /// </summary>
        /// <param name="filters">Filters to read logs by.</param>
        /// <param name="language">The language to set on the database connection used to set locale for comparing text strings.</param>
        /// <returns>Query session information.</returns>
        Task<StartQuerySessionResult> StartQuerySessionAsync(QueryFilters filters, string language);

        /// <summary>
        /// Performs a read operation on the log.
        /// </summary>
        /// <typeparam name="T">Type of log to return.</typeparam>
        /// <param name="querySessionId">Id of the query session.</param>
        /// <param name="batchSize">Amount of logs to fetch</param>
        /// <param name="offset">The offset in nr of logs from the start of reading log handle (original InstanceId in the table) of the query session.</param>
        /// <returns>The requried log lines.</returns>
        Task<IEnumerable<T>> FetchLoglinesAsync<T>(Guid querySessionId, int batchSize, int offset) where T : LoglineBase;

        /// <summary>
        /// Ends the query session.
        /// </summary>
        /// <param name="querySessionId">Id of the query session.</param>
        Task EndQuerySessionAsync(Guid querySessionId);

        /// <summary>
        /// Retrieves possible values for each filter type.
        /// </summary>
        /// <param name="language">The language to set on the database connection used to set locale for comparing text strings.</param>
        /// <param name="logType">Log type for which to get filter values.</param>
        /// <param name="filterTypes">Only return filtertypes present in this enumerable.</param>
        Task<IDictionary<FilterType, IEnumerable<FilterValue>>> GetFilterValuesAsync(string language, LogType logType, IEnumerable<FilterType> filterTypes);

        /// <summary>
        /// Retrieves possible values for each filter type.
        /// </summary>
        /// <param name="language">The language to set on the database connection used to set locale for comparing text strings.</param>
        /// <param name="logType">Log type for which to get filter values.</param>
        /// <param name="FromTime">The limit of the oldest fetched data.</param>
        /// <param name="ToTime">The limit of the newest fetched data.</param>
        /// <param name="filterTypes">Only return filtertypes present in this enumerable.</param>
        Task<IDictionary<FilterType, IEnumerable<FilterValue>>> GetFilterValuesAsync(string language, LogType logType, DateTime FromTime, DateTime ToTime, IEnumerable<FilterType> filterTypes);
    }
}
