/*
 * Holds a client's subscription as two rule lists and answers whether an event passes it. Rules
 * are only ever appended, split by their modifier. An event is subscribed when at least one
 * include rule matches its kind, source and event type and no exclude rule matches the same three.
 * For state queries the check is repeated for each event type in the event's state group, which
 * the state group provider supplies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Events.Domain.Configuration.EventTypes;
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.EventServer.Events.Infrastructure.EventSource;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Subscription
{
    public class Subscription : ISubscription
    {
        private readonly IStateGroupIdProvider _stateGroupProvider;
        private List<SubscriptionRule> _includeSubscriptionRules = new List<SubscriptionRule>();
        private List<SubscriptionRule> _excludeSubscriptionRules = new List<SubscriptionRule>();

        public Subscription(IStateGroupIdProvider stateGroupProvider)
        {
            _stateGroupProvider = stateGroupProvider;
        }

        public void AddSubscriptionRules(IEnumerable<SubscriptionRule> subscriptionRules)
        {
            if (subscriptionRules == null) throw new ArgumentNullException(nameof(subscriptionRules));
            
            // Rules whose modifier is neither Include nor Exclude go into neither list and are
            // therefore ignored.
            _excludeSubscriptionRules.AddRange(subscriptionRules.Where(sr => sr.Modifier == Modifier.Exclude));
            _includeSubscriptionRules.AddRange(subscriptionRules.Where(sr => sr.Modifier == Modifier.Include));
        }

        public bool IsSubscribed(Event @event)
        {
            if (@event == null) throw new ArgumentNullException(nameof(@event));

            // Needs a non-null EventType, since its Id is read directly.
            return IsSubScribed(@event, @event.EventType.Id);
        }

        public bool IsSubscribedState(Event @event)
        {
            if (@event == null) throw new ArgumentNullException(nameof(@event));
            if (@event.EventType?.StateGroupId == null) throw new ArgumentException($"{nameof(@event.EventType.StateGroupId)} cannot be null");
            
            // Example: if the group holds types A and B and only B is included, a state event of
            // type A still counts as subscribed.
            return _stateGroupProvider.GetEventTypesInStateGroup(@event.EventType.StateGroupId.Value).Any((eventType) => IsSubScribed(@event, eventType));
        }

        private bool IsSubScribed(Event @event, Guid eventType)
        {
            // Exclusion wins: an event matched by both an include rule and an exclude rule is not
            // subscribed.
            if (_includeSubscriptionRules.Any(r => r.IsOfKind(@event) && r.IsFromSourceId(@event) && r.IsOfEventTypeId(eventType)))
            {
                return !_excludeSubscriptionRules.Any(r =>
                    r.IsOfKind(@event) && r.IsFromSourceId(@event) && r.IsOfEventTypeId(eventType));
            }

            return false;
        }
    }
}
