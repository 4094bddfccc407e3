/*
 * Declares the event cache contract. It combines receiving pushed batches (IEventReceiver) with
 * switching buffering on or off (IEventBuffer), and adds awaitable retrieval of recent events and
 * resumption from a given event id.
 */
using System.Threading;
using System.Threading.Tasks;

using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Subscription;
using System;
using System.Collections.Generic;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    public interface IEventCache : IEventReceiver, IEventBuffer
    {
        /// <summary>
        /// Gets the recent events.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        Task<IEnumerable<Event>> GetRecentEvents(CancellationToken cancellationToken);
        bool IsEmptyAndSenderWaiting();
        bool ResumeFromEvent(Guid lastGoodEventId);
    }

    public interface IEventBuffer
    {
        /// <summary>
        /// Turns input buffering on or off; IStateCache inherits the same switch.
        /// </summary>
        void SetBuffering(bool bufferInput);
    }
}
