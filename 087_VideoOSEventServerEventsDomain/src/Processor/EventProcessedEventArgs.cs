using System.Collections.Generic;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Events.Domain.Processor
{
    /// <summary>
    /// Event args for event processed event
    /// </summary>
    public class EventProcessedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Events just processed
        /// </summary>
        public IEnumerable<BaseEvent> Events { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        public EventProcessedEventArgs(IEnumerable<BaseEvent> baseEvent)
        {
            // Holds the same collection that was processed, not a snapshot; enumerating it again
            // walks the caller's collection.
            Events = baseEvent;
        }
    }
}
