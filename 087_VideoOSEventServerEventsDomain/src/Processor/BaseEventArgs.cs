using System.Collections.Generic;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Events.Domain.Processor
{
    /// <summary>
    /// Event args for <see cref="EventProcessor.ExecutingEvents"/>
    /// </summary>
    public class BaseEventArgs : System.EventArgs
    {
        /// <summary>
        /// BaseEvents for ExecutingEvents
        /// </summary>
        public ICollection<BaseEvent> BaseEvents { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public BaseEventArgs(ICollection<BaseEvent> baseEvents)
        {
            // The collection is stored by reference, so subscribers see the same instances the
            // processor later counts, stores and raises in BaseEventsProcessed.
            BaseEvents = baseEvents;
        }
    }
}
