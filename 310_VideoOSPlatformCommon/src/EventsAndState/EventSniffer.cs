/*
 * Remembers the id of the most recent event received and ignores connection state changes. After
 * each batch, LastKnownGoodEventId holds the last non-empty event id seen so far, so it keeps its
 * value across later batches that are empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Platform.EventsAndState;

namespace VideoOS.Platform.Common.EventsAndState
{
    internal class EventSniffer : IEventReceiver
    {
        internal Guid? LastKnownGoodEventId
        {
            get;
            private set;
        }

        public Task OnConnectionStateChangedAsync(ConnectionState newState)
        {
            return Task.CompletedTask;
        }

        public Task OnEventsReceivedAsync(IEnumerable<Event> events)
        {
            // Only the final event of a batch is examined. An empty batch leaves the stored id
            // unchanged.
            Event lastEvent = events.LastOrDefault();
            if (lastEvent != null)
            {
                if(lastEvent.Id != Guid.Empty)
                    LastKnownGoodEventId = lastEvent.Id;
            }

            return Task.CompletedTask;
        }
    }
}
