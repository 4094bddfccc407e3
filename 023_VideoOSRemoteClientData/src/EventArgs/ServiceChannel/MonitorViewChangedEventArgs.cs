using System;
using VideoOS.RemoteClient.Data.ServiceChannelData;

namespace VideoOS.RemoteClient.Data.EventArgs.ServiceChannel
{
    /// <summary>
    /// MonitorViewChanged Event arguments
    /// </summary>
    public class MonitorViewChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Kept for the event's lifetime; the reference is shared with the raiser.
        /// </summary>
        private MonitorViewChangedData _data;

        /// <summary>
        /// Access to the data
        /// </summary>
        public MonitorViewChangedData Data { get { return _data; } }

        /// <summary>
        /// Create a new instance of the <see cref="MonitorViewChangedEventArgs"/> class
        /// </summary>
        /// <param name="data"></param>
        public MonitorViewChangedEventArgs(MonitorViewChangedData data)
        {
            // Null is stored as given.
            _data = data;
        }
    }
}
