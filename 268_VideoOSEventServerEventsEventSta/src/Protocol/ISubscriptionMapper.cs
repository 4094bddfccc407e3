/*
 * Internal contract for turning add and remove subscription commands into ISubscriptionUpdate
 * values; the add form also reports an HTTP status and a message.
 */
using System.Net;
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Subscription;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    internal interface ISubscriptionMapper
    {
        (ISubscriptionUpdate, HttpStatusCode, string) FromProtocol(AddSubscription addSubscription);
        ISubscriptionUpdate FromProtocol(RemoveSubscription removeSubscription);
    }
}
