/*
 * A missing subscriptionId deserializes to the default Guid, which IsValid rejects.
 */
using System;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    public class RemoveSubscription : CommandBase
    {
        public Guid SubscriptionId { get; set; }
        public override bool IsValid()
        {
            return SubscriptionId != default(Guid);
        }
    }
}
