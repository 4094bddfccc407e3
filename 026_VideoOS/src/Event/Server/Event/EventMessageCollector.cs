/*
 * Keeps the set of distinct event message texts and exposes them as "EventMessage" key/value
 * pairs. Init seeds the set from the alarm database, then subscribes to fetched event lines and
 * adds each unseen message. Each time a message is new, the returned snapshot is rebuilt.
 * Properties copies that snapshot under a lock, so Init must run first because the snapshot list
 * is built there. Close ends the subscription.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Event.Server.Alarm;
using VideoOS.Event.Server.DB.AlarmDbHandlers;
using EventMessages = VideoOS.EventServer.Events.Domain.EventMessages;

namespace VideoOS.Event.Server.Event
{
    public class EventMessageCollector : IPropertyCollector
    {
        private object _messagesLock = new object();
        /// <summary>
        /// Used as a concurrent set: only the keys matter, and TryAdd returning true is what marks
        /// a message as new.
        /// </summary>
        private ConcurrentDictionary<string, byte> _messages = new ConcurrentDictionary<string, byte>();
        /// <summary>
        /// Replaced as a whole, never edited in place, and read or written only under
        /// _messagesLock, so readers copy a complete list.
        /// </summary>
        private List<KeyValuePair<string, string>> _messagesToReturn;

        private IDisposable _eventSubscription;
        private IObservable<System.Reactive.EventPattern<VideoOS.Event.Server.Alarm.LineFetchUpdateArgs<VideoOS.Event.Server.WebService.Alarm.EventLine>>> _observable;

        public EventMessageCollector(IObservable<System.Reactive.EventPattern<LineFetchUpdateArgs<WebService.Alarm.EventLine>>> observable)
        {
            _observable = observable;
        }

        public void Init()
        {
            // The database rows come back as pairs, and only the message text is kept as the set
            // key.
            var initialMessages = GetPropertiesFromDB().Select(m => m.Value);
            foreach (var initialMessage in initialMessages)
            {
                _messages.TryAdd(initialMessage, 0);
            }

            UpdateReturnMessages();

            // Lines whose Message is already in the set are skipped without a rebuild. For
            // example, a batch of three lines carrying two distinct new texts rebuilds the
            // snapshot twice.
            _eventSubscription = _observable.Subscribe(u =>
            {
                var args = u.EventArgs;
                if (args != null && args.Lines != null)
                {
                    foreach (var message in args.Lines.Select(l => l.Message))
                    {
                        // TryAdd is atomic, so two threads offering the same text add it once and
                        // only one of them rebuilds.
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
            if (_eventSubscription != null)
            {
                _eventSubscription.Dispose();
            }
        }

        /// <summary>
        /// Each read returns a fresh array copied under the lock, so callers can keep it while
        /// later messages replace the list.
        /// </summary>
        public KeyValuePair<string, string>[] Properties
        {
            get
            {
                KeyValuePair<string, string>[] messages;
                lock (_messagesLock)
                {
                    messages = _messagesToReturn.ToArray();
                }
                return messages;
            }
        }

        /// <summary>
        /// Reads all stored event messages through AlarmPropertiesHandler and tags each with the
        /// fixed key "EventMessage".
        /// </summary>
        private static KeyValuePair<string, string>[] GetPropertiesFromDB()
        {
            var messagesToReturn = new List<KeyValuePair<string, string>>();

            var messages = AlarmPropertiesHandler.EventMessages();

            foreach (var message in messages)
            {
                messagesToReturn.Add(new KeyValuePair<string, string>("EventMessage", message));
            }
            return messagesToReturn.ToArray();
        }

        /// <summary>
        /// Rebuilds the full list from the current set keys. The lock stops a concurrent Properties
        /// read from seeing the field mid-swap.
        /// </summary>
        private void UpdateReturnMessages()
        {
            lock (_messagesLock)
            {
                var messagesToReturn = new List<KeyValuePair<string, string>>();

                var messages = _messages.Keys;

                foreach (var message in messages)
                {
                    messagesToReturn.Add(new KeyValuePair<string, string>("EventMessage", message));
                }

                _messagesToReturn = messagesToReturn;
            }
        }
    }
}
