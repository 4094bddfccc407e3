/*
 * Reply that adds the affected subscription id to the commandId and status; it is serialized as
 * subscriptionId through ResponseBase.ToJson's camel-case naming.
 */
using System;
using System.Net;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    public class SubscriptionUpdateResponse : ResponseBase
    {
        public SubscriptionUpdateResponse(ulong commandId, HttpStatusCode statusCode, Guid subscriptionId) : base(commandId, statusCode)
        {
            SubscriptionId = subscriptionId;
        }

        public Guid SubscriptionId { get; }
    }
}
