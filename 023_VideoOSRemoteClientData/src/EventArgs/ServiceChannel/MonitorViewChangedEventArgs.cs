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

        /// <summary>
        /// Create a new instance of the <see cref="MonitorViewChangedEventArgs"/> class for a change that the receiver
        /// applies at once, past any delay it puts on a burst of changes (the client's own invalidation of a reconnected
        /// monitor)
        /// </summary>
        public MonitorViewChangedEventArgs(MonitorViewChangedData data, bool forceChange)
            : this(data)
        {
            ForceChange = forceChange;
        }

        /// <summary>
        /// The change is applied at once, not delayed with a burst of changes
        /// </summary>
        public bool ForceChange { get; }
    }
}
