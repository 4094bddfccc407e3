/*
 * Receiver that remembers the id of the newest event it has been handed, exposed as
 * LastKnownGoodEventId. Connection state changes are ignored, and both handlers finish
 * synchronously.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using VideoOS.Platform.EventsAndState;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client
{
    internal sealed class EventSniffer : IEventReceiver
    {
        internal Guid? LastKnownGoodEventId { get; private set; }
        public Task OnConnectionStateChangedAsync(ConnectionState newState)
        {
            return Task.CompletedTask;
        }

        public Task OnEventsReceivedAsync(IEnumerable<Event> events)
        {
            // Only the last event of each batch matters. An empty batch leaves the stored id
            // unchanged.
            var lastEvent = events.LastOrDefault();
            if (lastEvent != null)
            {
                // An empty Guid is skipped, so it never overwrites an id already stored.
                if (lastEvent.Id != Guid.Empty)
                {
                    LastKnownGoodEventId = lastEvent.Id;
                }
            }
            return Task.CompletedTask;
        }
    }
}
