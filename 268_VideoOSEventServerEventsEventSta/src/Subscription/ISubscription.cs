/*
 * Declares a subscription that accumulates rules and answers, per event, whether it matches as an
 * event or as a state.
 */
using System.Collections.Generic;

using VideoOS.EventServer.Events.Domain.Entity;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Subscription
{
    public interface ISubscription
    {
        void AddSubscriptionRules(IEnumerable<SubscriptionRule> subscriptionRules);
        bool IsSubscribed(Event @event);
        bool IsSubscribedState(Event @event);
    }
}
