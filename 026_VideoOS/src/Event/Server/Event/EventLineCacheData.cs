using VideoOS.Event.Server.Alarm;
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.Event
{
    /// <summary>
    /// Stores the state of an event in the cache
    /// </summary>
    public class EventLineCacheData : FetchCacheData<EventLine>
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="line"></param>
        public EventLineCacheData(EventLine line)
            :
            base(line.Id, line.Timestamp, line)
        {
        }

        #endregion
    }
}
