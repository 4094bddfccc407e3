using VideoOS.EventServer.Common.Domain.FetchSession;

namespace VideoOS.EventServer.Events.Domain.FetchSession
{
    /// <summary>
    /// Cache data for event lines
    /// </summary>
    public class EventLineCacheData : FetchCacheData<EventLine>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public EventLineCacheData(EventLine line) : base(line.Id, line.Timestamp, line)
        {
        }
    }
}
