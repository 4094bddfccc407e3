/*
 * Declares subscription matching. Ordinary events and states each have a batch check and a
 * single-event check. UpdateSubscription applies a change and reports the subscription id, HTTP
 * status and a message.
 */
using System.Collections.Generic;
using System.Net;
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Subscription;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    public interface ISubscriptionRuleEngine
    {
        IEnumerable<Event> GetSubscribedEvents(IEnumerable<Event> events);
        bool IsSubscribedTo(Event theEvent);
        IEnumerable<Event> GetSubscribedStates(IEnumerable<Event> events);
        bool IsSubscribedState(Event theEvent);
        (System.Guid subscriptionId, HttpStatusCode httpStatus, string message) UpdateSubscription(ISubscriptionUpdate subscriptionUpdate);
    }
}
