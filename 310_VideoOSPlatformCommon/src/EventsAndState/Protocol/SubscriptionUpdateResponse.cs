using System;

namespace VideoOS.Platform.Common.EventsAndState.Protocol
{
    /// <summary>
    /// Response to addSubscription carrying the new subscription id.
    /// </summary>
    public class SubscriptionUpdateResponse : ResponseBase
    {
        public SubscriptionUpdateResponse(ulong commandId, int status, Guid subscriptionId) : base(commandId, status)
        {
            SubscriptionId = subscriptionId;
        }

        public Guid SubscriptionId { get; }
    }
}
