/*
 * Adapts an alarm line into a fetch-cache entry keyed by its id and modification time, and marks
 * it removed when it was deleted.
 */
using System;
using VideoOS.EventServer.Common.Domain.FetchSession;

namespace VideoOS.EventServer.Alarms.Domain.FetchSession
{
    public class AlarmCacheData : FetchCacheData<AlarmLine>
    {
        /// <summary>
        /// A null line gives Guid.Empty as the key and DateTime.MinValue as the time instead of
        /// throwing.
        /// </summary>
        public AlarmCacheData(AlarmLine line, bool deleted) :
            base(line?.Id ?? Guid.Empty, line?.Modified ?? DateTime.MinValue, line)
        {
            if (deleted)
                UpdateType = LineFetchUpdateType.Removed;
        }
    }
}
