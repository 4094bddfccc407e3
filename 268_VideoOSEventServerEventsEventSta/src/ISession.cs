/*
 * Declares a receiver session identified by SessionId and bound to one IUser. It offers the same
 * operations as IEventEngine: subscription updates returning an id, HTTP status and message,
 * receiver assignment, resume, and a current-state callback. It adds an active-state flag.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.Collections.Generic;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Subscription;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    /// <summary>
    /// Identifies a receiver session
    /// </summary>
    public interface ISession : IDisposable
    {
        Guid SessionId { get; }

        (Guid subscriptionId, HttpStatusCode httpStatus, string message) UpdateSubscription(ISubscriptionUpdate subscriptionUpdate);

        void SetEventReceiver(IAsyncEventReceiver eventReceiver);

        void SetSessionActiveState(bool activeState);

        IUser User { get; }

        bool ResumeFromEvent(Guid lastGoodEventId);

        Task GetCurrentState(Func<IEnumerable<Event>, Task> func);
    }
}
