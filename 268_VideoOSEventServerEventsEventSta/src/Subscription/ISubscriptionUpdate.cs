/*
 * Declares one subscription change: which subscription, add or remove, and the rules involved.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Subscription
{
    public interface ISubscriptionUpdate
    {
        Guid SubscriptionId { get; }
        UpdateAction UpdateAction { get; }
        IEnumerable<SubscriptionRule> SubscriptionRules { get; }
    }
}
