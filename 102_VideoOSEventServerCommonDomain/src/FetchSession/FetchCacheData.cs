/*
 * Holds one cached line with its id and timestamp; the cache compares Time between copies to
 * decide whether an incoming one is newer.
 */
using System;

namespace VideoOS.EventServer.Common.Domain.FetchSession
{
    public abstract class FetchCacheData<T>
    {
        protected FetchCacheData(Guid id, DateTime time, T line)
        {
            Id = id;
            Time = time;
            Line = line;
        }

        public Guid Id { get; }
        public DateTime Time { get; }
        public T Line { get; }

        /// <summary>
        /// Starts as Non; LineFetchSessionCache.Update overwrites it, and an incoming Deleted value
        /// marks the item as removed.
        /// </summary>
        public LineFetchUpdateType UpdateType { get; set; } = LineFetchUpdateType.Non;
    }
}
