using VideoOS.Event.Server.Alarm;
using VideoOS.Event.Server.WebService.Alarm;

namespace VideoOS.Event.Server.Event
{
    /// <summary>
    ///  Class to handle properly update data for fetch session in event line
    /// </summary>
    public class EventFetchUpdateData : FetchUpdateData
    {
        private EventUpdateData _data;

        /// <summary>
        /// Constructor
        /// </summary>
        public EventFetchUpdateData(EventUpdateData data)
        {
            // The data is stored as given and exposed unchanged.
            _data = data;
        }

        /// <summary>
        /// Event update data
        /// </summary>
        public EventUpdateData Data
        {
            get
            {
                return _data;
            }
        }
    }
}
