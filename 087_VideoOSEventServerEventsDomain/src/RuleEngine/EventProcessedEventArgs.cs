using System;
using System.Collections.Generic;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Events.Domain.RuleEngine
{
    /// <summary>
    ///  Provides event arguments holding events which have been processed by
    ///  <see cref="EventProcessor"/>
    /// </summary>
    public class EventProcessedEventArgs : EventArgs
    {
        /// <summary>
        ///  Gets the events.
        /// </summary>
        public IEnumerable<BaseEvent> Events { get; }

        /// <summary>
        ///  Initializes a new instance of <see cref="EventProcessedEventArgs"/>.
        /// </summary>
        /// <param name="baseEvent">Events processed by <see cref="EventProcessor"/></param>
        public EventProcessedEventArgs(IEnumerable<BaseEvent> baseEvent)
        {
            // The sequence is kept as passed, so after processing it holds the filled-in IDs,
            // timestamps, message IDs and UTC storage timestamps.
            this.Events = baseEvent;
        }
    }
}
