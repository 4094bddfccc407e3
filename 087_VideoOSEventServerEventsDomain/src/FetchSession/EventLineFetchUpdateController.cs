/*
 * Turns new event lines into LineFetchUpdateEvent notifications: the batch method copies the
 * sequence into an array once, and the single method wraps one line in a one-element array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Common.Domain.FetchSession;

namespace VideoOS.EventServer.Events.Domain.FetchSession
{
    public class EventLineFetchUpdateController : IEventLineFetchUpdateController, ILineFetchUpdateController<EventLine>
    {
        /// <summary>
        /// Initialized with an empty handler, so raising it needs no null check when nobody
        /// subscribed.
        /// </summary>
        public event EventHandler<LineFetchUpdateEventArgs<EventLine>> LineFetchUpdateEvent = (a, b) => { };

        public void NewUpdateEvents(IEnumerable<EventLine> eventLines)
        {
            LineFetchUpdateEvent(this, new LineFetchUpdateEventArgs<EventLine>(eventLines.ToArray()));
        }

        public void NewUpdateEvent(EventLine eventLine)
        {
            LineFetchUpdateEvent(this, new LineFetchUpdateEventArgs<EventLine>(new[] { eventLine }));
        }
    }
}
