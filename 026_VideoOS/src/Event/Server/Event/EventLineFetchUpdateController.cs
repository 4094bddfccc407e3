using System;
using VideoOS.Event.Server.WebService.Alarm;
using VideoOS.Event.Server.Alarm;
using System.Linq;
using System.Collections.Generic;

namespace VideoOS.Event.Server.Event
{
    /// <summary>
    /// If event lines (alarm or events) are created on the Event Server, this class sends them to all registered listeners.
    /// </summary>
    public class EventLineFetchUpdateController
    {
        /// <summary>
        /// Initialised with an empty delegate so raising the event never needs a null check, even
        /// when no listener has subscribed.
        /// </summary>
        public event EventHandler<LineFetchUpdateArgs<EventLine>> LineFetchUpdateEvent = delegate { };

        public void NewUpdateEvents(IEnumerable<EventLine> eventLines)
        {
            // ToArray snapshots the sequence once, so every listener sees the same lines even if
            // the source is lazy or changes later.
            LineFetchUpdateEvent(this, new LineFetchUpdateArgs<EventLine>(eventLines.ToArray()));
        }

        public void NewUpdateEvent(EventLine eventLine)
        {
            // A single line is wrapped in a one-element array so listeners handle single and batch
            // updates alike.
            LineFetchUpdateEvent(this, new LineFetchUpdateArgs<EventLine>(new EventLine[] { eventLine }));
        }
    }
}
