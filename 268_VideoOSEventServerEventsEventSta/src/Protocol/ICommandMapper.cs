/*
 * Declares how protocol commands become domain inputs: an add yields an update plus status and
 * message, a remove yields an update, and a session start yields two Guids.
 */
using System;
using System.Net;
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Subscription;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    public interface ICommandMapper
    {
        (ISubscriptionUpdate, HttpStatusCode, string) FromProtocol(AddSubscription addSubscription);
        ISubscriptionUpdate FromProtocol(RemoveSubscription removeSubscription);
        (Guid, Guid) FromProtocol(StartSession startSession);
    }
}
