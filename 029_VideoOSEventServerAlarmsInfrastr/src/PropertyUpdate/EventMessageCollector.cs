/*
 * Keeps a growing set of event message texts, seeded from the database and extended by a live
 * stream of fetched event lines, and serves it as "EventMessage" key/value pairs. Init must run
 * before Properties is read, because the returned list is null until Init builds it. Writers add
 * to a concurrent set and, only when a message is new, rebuild a fresh list and swap it in under a
 * lock. Readers copy that list under the same lock, so each read sees one complete snapshot. Close
 * ends the subscription.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using VideoOS.EventServer.Alarms.Domain.PropertyUpdate;
using VideoOS.EventServer.Alarms.Infrastructure.Repository;
using VideoOS.EventServer.Common.Domain.FetchSession;
using VideoOS.EventServer.Events.Domain;

namespace VideoOS.EventServer.Alarms.Infrastructure.PropertyUpdate
{
    /// <summary>
    /// Collects the distinct event messages of incoming events and exposes them as properties.
    /// </summary>
    public class EventMessageCollector : IPropertyCollector
    {
        private List<KeyValuePair<string, string>> _messagesToReturn;
        private object _messagesLock = new object();
        /// <summary>
        /// Used as a set: the byte value is unused and only the keys matter.
        /// </summary>
        private ConcurrentDictionary<string, byte> _messages = new ConcurrentDictionary<string, byte>();
        private IDisposable _eventSubscription;
        private IObservable<EventPattern<LineFetchUpdateEventArgs<EventLine>>> _observable;

        public EventMessageCollector(IObservable<EventPattern<LineFetchUpdateEventArgs<EventLine>>> observable)
        {
            _observable = observable;
        }

        public void Init()
        {
            //Fill initial event messages from database
            foreach (var message in GetPropertiesFromDB().Select((m) => m.Value))
            {
                _messages.TryAdd(message, 0);
            }
            UpdateReturnMessages();
            _eventSubscription = _observable.Subscribe((u) =>
             {
                 var eventArgs = u.EventArgs;

                 if (eventArgs != null && eventArgs.Lines != null)
                 {
                     //Add event messages to dictionary to avoid duplicates
                     foreach (var message in eventArgs.Lines.Select((l) => l.Message))
                     {
                         // TryAdd returns false for a message already present, so duplicates cause
                         // no rebuild.
                         if (_messages.TryAdd(message, 0))
                         {
                             UpdateReturnMessages();
                         }
                     }
                 }
             });
        }

        public void Close()
        {
            _eventSubscription?.Dispose();
        }

        public KeyValuePair<string, string>[] Properties
        {
            get
            {
                KeyValuePair<string, string>[] lastMessages = null;
                lock (_messagesLock)
                {
                    // Copying to an array keeps later swaps from affecting the caller's result.
                    lastMessages = _messagesToReturn.ToArray();
                }

                return lastMessages;
            }
        }

        private static KeyValuePair<string, string>[] GetPropertiesFromDB()
        {
            var properties = new List<KeyValuePair<string, string>>();

            foreach (var messages in AlarmPropertiesHandler.EventMessages())
            {
                properties.Add(new KeyValuePair<string, string>("EventMessage", messages));
            }

            return properties.ToArray();
        }

        private void UpdateReturnMessages()
        {
            lock (_messagesLock)
            { 
                List<KeyValuePair<string, string>> messages = new List<KeyValuePair<string, string>>();
                // Every rebuild walks the whole set, so the cost grows with the number of distinct
                // messages; the order follows the dictionary's enumeration, not arrival order.
                foreach (var message in _messages.Keys)
                {
                    messages.Add(new KeyValuePair<string, string>("EventMessage", message));
                } 

                // A new list is assigned rather than the old one changed, so arrays already handed
                // out stay intact.
                _messagesToReturn = messages;
            }
        }
    }
}
