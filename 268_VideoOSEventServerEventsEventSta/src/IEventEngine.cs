/*
 * Declares the per-user event engine. A factory builds one engine for an IUser. Subscription
 * changes go through the engine, current state is handed to a caller-supplied async callback, and
 * events go to the receiver set by SetEventReceiver.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Subscription;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    public interface IEventEngine : IDisposable
    {
        (Guid key, HttpStatusCode statusCode, string description) UpdateSubscription(ISubscriptionUpdate subscriptionUpdate);

        Task GetCurrentState(Func<IEnumerable<Event>, Task> func);

        void SetEventReceiver(IAsyncEventReceiver eventReceiver);

        bool ResumeFromEvent(Guid lastGoodEventId);
    }

    public interface IEventEngineFactory
    {
        IEventEngine Create(IUser user);
    }
}
