/*
 * Holds one set of subscriptions under generated ids and answers whether an event, or a state, is
 * covered by any of them. UpdateSubscription either adds a subscription built from the supplied
 * rules or removes one by id, and reports the outcome as an HTTP status with a message. The filter
 * methods keep each item that at least one subscription matches.
 */
namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using VideoOS.EventServer.Events.Domain.Configuration.EventTypes;
    using VideoOS.EventServer.Events.Domain.Entity;
    using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Subscription;

    public class SubscriptionRuleEngine : ISubscriptionRuleEngine
    {
        private readonly IStateGroupIdProvider _stateGroupProvider;
        private Dictionary<Guid, ISubscription> _subscriptions = new Dictionary<Guid, ISubscription>();

        public SubscriptionRuleEngine(IStateGroupIdProvider stateGroupProvider)
        {
            _stateGroupProvider = stateGroupProvider;
        }

        public (Guid subscriptionId, HttpStatusCode httpStatus, string message)
            UpdateSubscription(ISubscriptionUpdate subscriptionUpdate)
        {
            switch (subscriptionUpdate.UpdateAction)
            {
                // Each Add creates a new id even for identical rules, so the same rules can be
                // subscribed twice.
                case UpdateAction.Add:
                    var newId = Guid.NewGuid();
                    var subscription = new Subscription.Subscription(_stateGroupProvider);
                    subscription.AddSubscriptionRules(subscriptionUpdate.SubscriptionRules);
                    _subscriptions.Add(newId, subscription);
                    return (newId, HttpStatusCode.OK, null);
                case UpdateAction.Remove:
                    var id = subscriptionUpdate.SubscriptionId;
                    if (_subscriptions.Remove(id))
                    {
                        return (id, HttpStatusCode.OK, null);
                    }

                    // Removing an unknown or already removed id gives Conflict, with that id
                    // echoed back.
                    return (id, HttpStatusCode.Conflict, "Subscription ID does not exist");
                default:
                    return (Guid.Empty, HttpStatusCode.BadRequest, "Unknown command");
            }
        }

        /// <summary>
        /// With no subscriptions nothing matches, so every event is filtered out.
        /// </summary>
        public bool IsSubscribedTo(Event theEvent)
        {
            return _subscriptions.Values.Any(x => x.IsSubscribed(theEvent));
        }

        public IEnumerable<Event> GetSubscribedEvents(IEnumerable<Event> events)
        {
            // The result is lazy, so subscriptions are read only when it is enumerated. Any change
            // made to them before then affects the result.
            return events.Where(x => IsSubscribedTo(x));
        }

        public bool IsSubscribedState(Event theEvent)
        {
            return _subscriptions.Values.Any(x => x.IsSubscribedState(theEvent));
        }

        public IEnumerable<Event> GetSubscribedStates(IEnumerable<Event> events)
        {
            return events.Where(x => IsSubscribedState(x));
        }
    }
}
