/*
 * Fans batches of events out to a set of receivers, so that events flow from the sub-pushers
 * through Push to each registered receiver. It subscribes itself to every sub-pusher lazily, when
 * the first receiver registers. A reader-writer lock guards the receiver set, letting pushes share
 * it while subscribe and unsubscribe get exclusive access. PushProcessingLock is held for the
 * whole of each Push, so code that takes it can read state knowing no batch is being delivered
 * meanwhile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.EventServer.Events.Domain.Entity;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    public sealed class EventAndStatePusher : IEventReceiver, ILockableEventPusher, IDisposable
    {
        /// <summary>
        /// Exposed so callers can hold off deliveries; Push takes it before the read lock.
        /// </summary>
        public object PushProcessingLock { get; } = new object();

        private readonly ReaderWriterLockSlim _cacheLock = new ReaderWriterLockSlim();
        private readonly HashSet<IEventReceiver> _eventReceivers;
        private readonly IEnumerable<IEventPusher> _subEventPushers;

        /// <summary>
        /// Set only under the write lock in SubscribeEventReceiver; Dispose checks it so the
        /// sub-pushers are unsubscribed only if they were subscribed.
        /// </summary>
        private bool _initialized = false;

        public EventAndStatePusher(IEnumerable<IEventPusher> subEventPushers)
        {
            _eventReceivers = new HashSet<IEventReceiver>();
            _subEventPushers = subEventPushers;
        }

        public void Dispose()
        {
            if (_initialized)
            {
                UnsubscribeFromSubPushers();
            }
            _cacheLock.Dispose();
        }

        public void Push(IEnumerable<Event> events)
        {
            lock (PushProcessingLock)
            {
                // An empty batch is dropped without touching the receivers.
                if (!events.Any())
                {
                    return;
                }

                try
                {
                    _cacheLock.EnterReadLock();
                    foreach (var receiver in _eventReceivers)
                    {
                        receiver.Push(events);
                    }
                }
                finally
                {
                    _cacheLock.ExitReadLock();
                }
            }
        }


        public bool SubscribeEventReceiver(IEventReceiver eventReceiver)
        {
            try
            {
                _cacheLock.EnterWriteLock();
                if (!_initialized)
                {
                    Initialize();
                }

                // The HashSet makes a repeated subscription a no-op that returns false, but the
                // one-time initialisation still runs on the first call.
                return _eventReceivers.Add(eventReceiver);
            }
            finally
            {
                _cacheLock.ExitWriteLock();
            }
        }

        public bool UnsubscribeEventReceiver(IEventReceiver eventReceiver)
        {
            try
            {
                _cacheLock.EnterWriteLock();
                // Returns false when the receiver was not subscribed; the subscription to the
                // sub-pushers stays in place even after the last receiver leaves.
                return _eventReceivers.Remove(eventReceiver);
            }
            finally
            {
                _cacheLock.ExitWriteLock();
            }
        }

        private void Initialize()
        {
            SubScribeToSubPushers();
            _initialized = true;
        }

        private void UnsubscribeFromSubPushers()
        {
            foreach (var pusher in _subEventPushers)
            {
                pusher.UnsubscribeEventReceiver(this);
            }
        }

        private void SubScribeToSubPushers()
        {
            foreach (var pusher in _subEventPushers)
            {
                pusher.SubscribeEventReceiver(this);
            }
        }
    }
}
