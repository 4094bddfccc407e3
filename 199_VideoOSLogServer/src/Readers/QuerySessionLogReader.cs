/*
 * Tracks query sessions by keeping one log reader per session in a cache keyed by session id.
 * Starting a session creates a reader for the log type, lets it count the matching lines, and
 * caches it under the returned id. Fetches look the reader up and drop it once a batch comes back
 * short. Filter value lookups bypass the cache and use a new filter value reader on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.LogServer.Cache;
using VideoOS.LogServer.Exceptions;
using VideoOS.LogServer.Readers.Data;
using VideoOS.LogServer.Storage;
using VideoOS.LogServer.WebService.DataContracts;
using LoglineBase = VideoOS.LogServer.Readers.Data.LoglineBase;
using QueryFilters = VideoOS.LogServer.Readers.Data.QueryFilters;

namespace VideoOS.LogServer.Readers
{
    internal class QuerySessionLogReader : IQuerySessionLogReader
    {
        private readonly ICache<ILogReader> _cache;
        private readonly IReaderFactory _readerFactory;

        public QuerySessionLogReader(ICache<ILogReader> cache, IReaderFactory readerFactory)
        {
            if (cache == null)
            {
                throw new ArgumentNullException(nameof(cache));
            }

            if (readerFactory == null)
            {
                throw new ArgumentNullException(nameof(readerFactory));
            }

            _cache = cache;
            _readerFactory = readerFactory;
        }

        /// <inheritdoc/>
        public async Task<StartQuerySessionResult> StartQuerySessionAsync(QueryFilters filters, string language)
        {
            ILogReader logReader = _readerFactory.CreateLogReader(filters.LogType);
            StartQuerySessionResult result = await logReader.StartQuerySessionAsync(filters, language).ConfigureAwait(false);

            // Caching happens only after the count succeeds, so a failed start leaves nothing in
            // the cache.
            _cache.Set(result.QuerySessionId, logReader);

            return result;
        }

        /// <inheritdoc/>
        public async Task<IEnumerable<T>> FetchLoglinesAsync<T>(Guid querySessionId, int batchSize, int offset) where T : LoglineBase
        {
            var logReader = _cache.Get(querySessionId);

            if (logReader == null)
            {
                // Raised both for ids never issued and for sessions already removed after a short
                // batch or an end call.
                throw new UnknownQuerySessionException($"Invalid query session {querySessionId}");
            }

            var logs = await logReader.FetchLoglinesAsync<T>(batchSize, offset).ConfigureAwait(false);

            // All responses with number of records less than batchSize
            // are end of the stream
            if (logs.Count() < batchSize)
            {
                // For example, with batch size 100 a batch of 37 ends the session, and a later
                // fetch for the same id throws. If the total is an exact multiple of the batch
                // size, the session ends only on the next fetch, which returns zero lines.
                _cache.Remove(querySessionId);
            }

            return logs;
        }

        /// <inheritdoc/>
        public Task EndQuerySessionAsync(Guid querySessionId)
        {
            // Ending an unknown or already removed session does nothing, so repeated end calls
            // have no further effect.
            if (_cache.Get(querySessionId) != null)
            {
                _cache.Remove(querySessionId);
            }

            return Task.CompletedTask;
        }

        /// <inheritdoc/>
        public async Task<IDictionary<FilterType, IEnumerable<FilterValue>>> GetFilterValuesAsync(
            string language
            , LogType logType
            , IEnumerable<FilterType> filterTypes
        )
        {
            return await _readerFactory.CreateFilterValueReader().GetFilterValuesAsync(language, logType, filterTypes).ConfigureAwait(false);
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
            return await _readerFactory.CreateFilterValueReader().GetFilterValuesAsync(language, logType, fromTime, toTime, filterTypes).ConfigureAwait(false);
        }
    }
}
