/*
 * Narrows a batch of events to those the permission check allows.
 */
using System.Collections.Generic;
using VideoOS.EventServer.Events.Domain.Entity;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    public interface IRightsFilter
    {
        IEnumerable<Event> GetPermittedEvents(IEnumerable<Event> events);
    }
}
