using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.LogServer.Readers.Data;

namespace VideoOS.LogServer.Readers
{
    /// <summary>
    /// A query session must be started before lines can be fetched. The offset is counted from the
    /// start of that session.
    /// </summary>
    internal interface ILogReader
    {
        /// <summary>
        /// Retrieves log from the database using the provided filters.
        /// </summary>
        /// <param name="filters">Filters to read logs by.</param>
        Task<StartQuerySessionResult> StartQuerySessionAsync(QueryFilters filters, string language);

        /// <summary>
        /// Fetches logs from the database.
        /// </summary>
        /// <typeparam name="T">Type of log to read.</typeparam>
        /// <param name="batchSize">The size of the batch fetched</param>
        /// <param name="offset">The offset from the started position to begin fetching the log lines from</param>
        /// <returns>The log lines.</returns>
        Task<IEnumerable<T>> FetchLoglinesAsync<T>(int batchSize, int offset) where T : LoglineBase;
    }
}
