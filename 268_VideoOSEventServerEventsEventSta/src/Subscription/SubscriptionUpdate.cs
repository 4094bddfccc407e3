/*
 * Immutable carrier pairing a subscription id and an UpdateAction with the rules to apply. The
 * constructor's modifier parameter becomes UpdateAction, and the rules sequence is stored as
 * given.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Subscription
{
    internal class SubscriptionUpdate : ISubscriptionUpdate
    {
        public SubscriptionUpdate(Guid subscriptionId, UpdateAction modifier, IEnumerable<SubscriptionRule> subscriptionRules)
        {
            SubscriptionId = subscriptionId;
            UpdateAction = modifier;
            SubscriptionRules = subscriptionRules;
        }

        public Guid SubscriptionId { get; }
        public UpdateAction UpdateAction { get; }
        public IEnumerable<SubscriptionRule> SubscriptionRules { get; }
    }
}
