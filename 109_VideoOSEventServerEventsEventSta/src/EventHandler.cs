/*
 * Passes Event messages from the dispatcher on to a list of registered receivers. The dispatcher
 * calls ProcessMessageAsync, which parses the message and hands its batch to
 * OnEventsReceivedAsync. The client also calls that same method directly to replay current states
 * as events. Adding and removing receivers share the lock used while calling them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using VideoOS.Common.WebSockets;
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client.Protocol;
using VideoOS.Platform.EventsAndState;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client
{
    internal class EventHandler : IEventHandler, IEventReceiver, IMessageProcessor<JObject>, IDisposable
    {
        private object _eventLock = new object();

        /// <summary>
        /// List semantics: the same receiver can be added twice, and Remove takes out only the
        /// first match.
        /// </summary>
        private List<IEventReceiver> _eventReceivers = new List<IEventReceiver>();

        public EventHandler(IMessageDispatcher messageDispatcher)
        {
            messageDispatcher.RegisterMessageReceiver(MessageType.Event, this);
        }

        public async Task ProcessMessageAsync(JObject message, System.Threading.CancellationToken cancellationToken)
        {
            var clientMessage = EventsMessage.FromJson(message);

            await OnEventsReceivedAsync(clientMessage.Events);
        }

        public Task OnEventsReceivedAsync(IEnumerable<Event>events)
        {
            // An empty batch calls no receiver.
            if (events.Any())
            {
                lock (_eventLock)
                {
                    // A snapshot is iterated so a receiver that adds or removes receivers from its
                    // callback (the lock is re-entrant on the same thread) does not break the
                    // enumeration.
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

        public Task OnConnectionStateChangedAsync(ConnectionState newState)
        {
            return Task.CompletedTask;
        }

    }
}
