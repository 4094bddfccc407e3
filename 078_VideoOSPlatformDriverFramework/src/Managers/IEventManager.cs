/*
 * Buffers driver events for the event ids a consumer has subscribed to. The consumer first calls
 * StoreSubscriptions, then loops on WaitForEvents and PopIssuedEvents, while drivers call NewEvent
 * from any thread. Until subscriptions are stored the set is empty, so every NewEvent is dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.Platform.DriverFramework.Data;

namespace VideoOS.Platform.DriverFramework.Managers
{
    public interface IEventManager
    {
        bool IsSubscribed(Guid eventId);

        void NewEvent(string sourceId, Guid eventId);

        void NewEvent(string sourceId, Guid eventId, Dictionary<string, string> metadata);
    }

    internal interface IEventSubscriber
    {
        ICollection<DriverEvent> PopIssuedEvents();

        void StoreSubscriptions(HashSet<Guid> events);

        void WaitForEvents(TimeSpan timeout);
    }

    internal class EventManager : IEventManager, IEventSubscriber
    {
        public EventManager(Container container)
        {
            Container = container;
        }

        public Container Container { get; private set; }

        /// <summary>
        /// Replaced wholesale by StoreSubscriptions. The caller's set is kept by reference, so
        /// later changes to that set change what IsSubscribed reports.
        /// </summary>
        private HashSet<Guid> _subscribedEvents = new HashSet<Guid>();

        private readonly IList<DriverEvent> _issuedEvents = new List<DriverEvent>();
        /// <summary>
        /// Signalled after each stored event. Because it is an auto-reset event, each signal
        /// releases one waiting thread.
        /// </summary>
        private readonly AutoResetEvent _eventWriteHappened = new AutoResetEvent(false);
        private readonly object _issuedEventsLockObj = new object();

        public bool IsSubscribed(Guid eventId)
        {
            return _subscribedEvents.Contains(eventId);
        }

        public void NewEvent(string sourceId, Guid eventId)
        {
            NewEvent(sourceId, eventId, null);
        }

        public void NewEvent(string sourceId, Guid eventId, Dictionary<string, string> metadata)
        {
            // Events for unsubscribed ids are dropped silently. The signal is set after the lock
            // is released.
            if (IsSubscribed(eventId))
            {
                lock (_issuedEventsLockObj)
                {
                    _issuedEvents.Add(new DriverEvent(sourceId, eventId, metadata));
                }

                _eventWriteHappened.Set();
            }
        }

        ICollection<DriverEvent> IEventSubscriber.PopIssuedEvents()
        {
            if (!_issuedEvents.Any())
            {
                return new DriverEvent[] { };
            }
            
            ICollection<DriverEvent> result;

            lock (_issuedEventsLockObj)
            {
                result = _issuedEvents.ToArray();

                _issuedEvents.Clear();
            }

            // Reset after draining so that the next WaitForEvents blocks until a new event
            // arrives. The empty early return leaves the signal as it was.
            _eventWriteHappened.Reset();

            return result;
        }

        void IEventSubscriber.StoreSubscriptions(HashSet<Guid> events)
        {
            _subscribedEvents = events;
        }

        void IEventSubscriber.WaitForEvents(TimeSpan timeout)
        {
            _eventWriteHappened.WaitOne(timeout);
        }
    }
}
