using VideoOS.EventServer.Common.Domain.FetchSession;

namespace VideoOS.EventServer.Events.Domain.FetchSession
{
    /// <summary>
    /// Event fetch update data
    /// </summary>
    public class EventFetchUpdateData : FetchUpdateData
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public EventFetchUpdateData(EventUpdateData data)
        {
            Data = data;
        }

        /// <summary>
        /// Event update data
        /// </summary>
        public EventUpdateData Data { get; }
    }
}
