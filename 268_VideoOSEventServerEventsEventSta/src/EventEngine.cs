/*
 * Serves one user's session by subscribing itself to the shared event pusher. Each pushed batch
 * passes through a rights filter and the subscription rules, and what survives is queued in the
 * engine's own event cache. An event sender delivers from that cache to the receiver set by
 * SetEventReceiver. GetCurrentState adds an on-demand snapshot of current states, filtered the
 * same way and ordered before live events by buffering the cache. Subscription updates and resume
 * requests go straight to the rule engine and the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using VideoOS.EventServer.Events.Domain.Entity;
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Subscription;
using Microsoft.Extensions.Logging;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    public class EventEngine : IEventEngine, IEventReceiver, IDisposable
    {
        private bool _disposedValue;

        private readonly IEventSender _eventSender;
        private readonly ILogger _logger;
        private readonly IRightsFilter _rightsFilter;
        private readonly ISubscriptionRuleEngine _subscriptionRuleEngine;
        private readonly IEventCache _eventCache;
        private readonly ILockableEventPusher _eventPusher;
        private readonly IStateCache _stateCache;

        public EventEngine(
            ILockableEventPusher eventPusher,
            IStateCache stateCache,
            IRightsFilter rightsFilter,
            ISubscriptionRuleEngine subscriptionRuleEngine,
            IEventCache eventCache,
            ILogger logger) : 
            this(
                eventPusher,
                stateCache,
                rightsFilter,
                subscriptionRuleEngine,
                eventCache,
                new EventSender(eventCache, logger),
                logger)
        {
        }

        public EventEngine(
            ILockableEventPusher eventPusher,
            IStateCache stateCache,
            IRightsFilter rightsFilter,
            ISubscriptionRuleEngine subscriptionRuleEngine,
            IEventCache eventCache,
            IEventSender eventSender,
            ILogger logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _rightsFilter = rightsFilter ?? throw new ArgumentNullException(nameof(rightsFilter));
            _subscriptionRuleEngine = subscriptionRuleEngine;
            _eventCache = eventCache ?? throw new ArgumentNullException(nameof(eventCache));
            _eventPusher = eventPusher ?? throw new ArgumentNullException(nameof(eventPusher));
            _stateCache = stateCache;

            // From here on the shared pusher calls Push for every batch, so Dispose must
            // unsubscribe, or the pusher keeps delivering to this engine.
            _eventPusher.SubscribeEventReceiver(this);
            _eventSender = eventSender;
        }

        public (Guid key, HttpStatusCode statusCode, string description) UpdateSubscription(ISubscriptionUpdate subscriptionUpdate)
        {
            return _subscriptionRuleEngine.UpdateSubscription(subscriptionUpdate);
        }

        /// <summary>
        /// Sends a snapshot of current states. The states are read and the event cache starts
        /// buffering under the push lock, so no event is split between before and after the
        /// snapshot. Events buffered meanwhile are released only after func has finished, so they
        /// follow the states.
        /// </summary>
        public async Task GetCurrentState(Func<IEnumerable<Event>, Task> func)
        {
            try
            {
                IEnumerable<Event> states;
                // Lock, so that no new events are being produced. The shared state cache is read
                // here rather than switched to buffering, which another session could switch off.
                lock (_eventPusher.PushProcessingLock)
                {
                    _eventCache.SetBuffering(true);
                    states = _stateCache.GetCurrentStates();
                }
               
                // Filtering runs after the lock is released, so the pusher is held only while the
                // states are read.
                var permittedEvents = _rightsFilter.GetPermittedEvents(states);

                var subscribedStates = _subscriptionRuleEngine.GetSubscribedStates(permittedEvents);

                await _eventSender.IsIdle();

                try
                {
                    await func(subscribedStates);
                } 
                catch (Exception e)
                {
                    // A failing func is logged and swallowed, so callers never see its exception
                    // and buffering is still turned off below.
                    _logger.LogWarning("{Exception}", e);
                }

            }
            finally
            {
                // Buffering is switched off under the push lock. The shared pusher holds that lock
                // while calling Push on each receiver, so no new batch can reach the cache while
                // the buffered ones are flushed, which keeps them in order.
                lock (_eventPusher.PushProcessingLock)
                {
                    _eventCache.SetBuffering(false);
                }
            }
        }

        public void Push(IEnumerable<Event> events)
        {
            var permittedEvents = _rightsFilter.GetPermittedEvents(events);

            var subscribedEvents = _subscriptionRuleEngine.GetSubscribedEvents(permittedEvents);
            // Batches that filter down to nothing are not passed on to the cache.
            if (subscribedEvents.Any())
            {
                _eventCache.Push(subscribedEvents);
            }
        }

        public void SetEventReceiver(IAsyncEventReceiver eventReceiver)
        {
            _eventSender.SetEventReceiver(eventReceiver);
        }

        public bool ResumeFromEvent(Guid lastGoodEventId)
        {
            // Delegates to the cache, including its handling of the empty id and of an id matched
            // only as the last sent event.
            return _eventCache.ResumeFromEvent(lastGoodEventId);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                // Unsubscribing first stops the pusher from delivering to an engine whose sender
                // is being disposed.
                _eventPusher.UnsubscribeEventReceiver(this);
                _eventSender.Dispose();
                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
