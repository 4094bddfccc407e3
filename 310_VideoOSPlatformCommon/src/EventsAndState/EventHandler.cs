/*
 * Receives Event messages from the dispatcher, parses them into events and passes them to every
 * registered receiver. The receiver list can change at any time through Add and Remove, which
 * share the lock used during delivery. The handler is itself an IEventReceiver, so events can also
 * be pushed in directly without a websocket message.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using VideoOS.Platform.Common.EventsAndState.Protocol;
using VideoOS.Platform.EventsAndState;

namespace VideoOS.Platform.Common.EventsAndState
{
    internal class EventHandler : IEventHandler, VideoOS.Common.WebSockets.IMessageProcessor<JObject>, IEventReceiver, System.IDisposable
    {
        private object _eventLock = new object();
        /// <summary>
        /// Guarded by _eventLock; duplicates are allowed, and Remove takes out one occurrence at a
        /// time.
        /// </summary>
        private List<IEventReceiver> _eventReceivers = new List<IEventReceiver>();

        public EventHandler(IMessageDispatcher messageDispatcher)
        {
            messageDispatcher.RegisterMessageReceiver(MessageType.Event, this);
        }

        public async Task ProcessMessageAsync(JObject message, CancellationToken cancellationToken)
        {
            var eventsMessage = EventsMessage.FromJson(message);
            await OnEventsReceivedAsync(eventsMessage.Events);
        }

        public Task OnEventsReceivedAsync(IEnumerable<Event> events)
        {
            // Optimization to not lock all the time.
            if (events.Any())
            {
                lock (_eventLock)
                {
                    // The lock is re-entrant, so a receiver that adds or removes receivers on this
                    // thread would change the list. Iterating over a copy keeps the loop from
                    // failing.
                    foreach (var eventReceiver in _eventReceivers.ToList())
                    {
                        eventReceiver.OnEventsReceivedAsync(events);
                    }
                }
            }

            return Task.CompletedTask;
        }

        public void Dispose()
        {
            // NO OP
        }

        public void AddEventReceiver(IEventReceiver eventReceiver)
        {
            lock (_eventLock)
            {
                _eventReceivers.Add(eventReceiver);
            }
        }

        public bool RemoveEventReceiver(IEventReceiver eventReceiver)
        {
            lock (_eventLock)
            {
                return _eventReceivers.Remove(eventReceiver);
            }
        }

        /// <summary>
        /// Connection state changes need no action here.
        /// </summary>
        public Task OnConnectionStateChangedAsync(ConnectionState newState)
        {
            return Task.CompletedTask;
        }
    }
}
