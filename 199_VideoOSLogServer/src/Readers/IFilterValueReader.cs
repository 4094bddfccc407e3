using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.LogServer.Resources;
using VideoOS.LogServer.WebService.DataContracts;

namespace VideoOS.LogServer.Readers
{
    /// <summary>
    /// Responsible for retrieving possible values for filters.
    /// </summary>
    internal interface IFilterValueReader
    {
        /// <summary>
        /// Retrieves filter values from the database using the provided server instance id and type of log.
        /// </summary>
        /// <param name="language">The request that the client is sending to the LogServer</param>
        /// <param name="logType">Log type for which to get filter values.</param>
        /// <param name="filterTypes">Only return filtertypes present in this enumerable.</param>
        Task<IDictionary<FilterType, IEnumerable<FilterValue>>> GetFilterValuesAsync(string language, LogType logType, IEnumerable<FilterType> filterTypes);

        /// <summary>
        /// Retrieves filter values from the database using the provided server instance id and type of log.
        /// </summary>
        /// <param name="language">The request that the client is sending to the LogServer</param>
        /// <param name="logType">Log type for which to get filter values.</param>
        /// <param name="fromTime">The limit of the oldest fetched data</param>
        /// <param name="toTime">The limit of the newest fetched data</param>
        /// <param name="filterTypes">Only return filtertypes present in this enumerable.</param>
        Task<IDictionary<FilterType, IEnumerable<FilterValue>>> GetFilterValuesAsync(string language, LogType logType, DateTime fromTime, DateTime toTime, IEnumerable<FilterType> filterTypes);
    }
}
