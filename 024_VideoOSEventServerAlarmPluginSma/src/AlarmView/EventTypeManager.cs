using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.EventServer.Util;
using VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Class managing the acquiring event types for a specific server.
    /// </summary>
    public class EventTypeManager
    {
        /// <summary>
        /// Keyed by the English message, with the localized text as the value. Only touched under
        /// _lockObject.
        /// </summary>
        Dictionary<string, string> _eventTypes = new Dictionary<string, string>();

        ServerId _server;

        /// <summary>
        /// Volatile because the fetch thread reads these flags while other threads write them.
        /// </summary>
        volatile bool _close = false;

        private readonly List<Thread> _receiveThreads = new List<Thread>();

        private volatile bool _connected = false;

        /// <summary>
        /// A copy of the event types
        /// </summary>
        public Dictionary<string, string> EventTypes
        {
            get
            {
                lock (_lockObject)
                {
                    // Returns a copy, so callers can enumerate it without holding the lock.
                    return new Dictionary<string, string>(_eventTypes);
                }
            }
        }

        private object _lockObject = new object();

        int _retryTime = 3000;

        /// <summary>
        /// Constructor
        /// </summary>
        public EventTypeManager()
        {
        }

        /// <summary>
        /// Start a thread to fetch event types
        /// </summary>
        /// <param name="server"></param>
        public void Init(ServerId server)
        {
            _server = server;
            StartFetch(server);
        }

        /// <summary>
        /// Indicate whether connection to Event Server is available.
        /// </summary>
        public bool Connected => _connected;

        /// <summary>
        /// Close down
        /// </summary>
        public void Close()
        {
            // Stops the retry loop at its next check. A thread that is sleeping finishes its sleep
            // first.
            _close = true;
        }

        /// <summary>
        /// Lookup message and return an english format msg
        /// </summary>
        /// <param name="message"></param>
        /// <returns>e.g. "This is a messag"</returns>
        public string LookupEventType(String message)
        {
            lock (_lockObject)
            {
                if (_eventTypes.TryGetValue(message, out var local))
                    return local;
            }
            // When the message is not yet known, which includes the time before the fetch
            // succeeds, it falls back to the resource-based formatting.
            return CommonData.FormatEventMessage(new ConfigFilterDetail(false, message, Guid.Empty, Guid.Empty, string.Empty, Guid.Empty, string.Empty));
        }

        /// <summary>
        /// Async thread to perform fetching of event types
        /// </summary>
        /// <param name="serverId"></param>
        private void StartFetch(ServerId serverId)
        {
            // The new thread copies the caller's cultures, because GetEventTypes() with no
            // argument depends on CurrentUICulture. As a background thread it does not keep the
            // process alive.
            Thread receiveThread = new Thread(ReceiveThreadFunction)
            {
                CurrentUICulture = Thread.CurrentThread.CurrentUICulture,
                CurrentCulture = Thread.CurrentThread.CurrentCulture,
                Name = "Get event types thread",
                IsBackground = true
            };
            receiveThread.Start(serverId);
            _receiveThreads.Add(receiveThread);
        }

        /// <summary>
        /// Thread that fectches Event Types until connected, waiting 3 seconds at first and one second longer after each failure.
        /// This thread will exit when Close() is called
        /// </summary>
        /// <param name="args">Args passed to thread</param>
        private void ReceiveThreadFunction(object args)
        {
            // The wait grows by one second after each failed try: 3 s, then 4 s, then 5 s, and so
            // on.
            int sleepTime = _retryTime;

            // Maps event type id to localized message. It is kept across retries, so entries from
            // an earlier partial attempt are not added twice.
            Dictionary<Guid, string> dict = new Dictionary<Guid, string>();

            while (!_close)
            {
                if (ConfigurationManager.Instance.IsConnected || ConfigurationManager.Instance.Connect())
                {
                    var server = args as ServerId;

                    // English types give the stable keys. Localized types, matched by ID, give the
                    // displayed text.
                    var engTypes = ConfigurationManager.Instance.GetEventTypes(new CultureInfo("en-US"));

                    List<EventType> localTypes;
                    if (Thread.CurrentThread.CurrentUICulture.Name != "en-US")
                        localTypes = ConfigurationManager.Instance.GetEventTypes();
                    else
                        localTypes = engTypes;

                    if (localTypes != null)
                    {
                        foreach (var type in localTypes)
                        {
                            if (type.ID != Guid.Empty)
                            {
                                if (!dict.ContainsKey(type.ID))
                                {
                                    dict.Add(type.ID, type.Message);
                                }
                            }
                        }
                    }

                    if (engTypes == null || localTypes == null)
                    {
                        // Logs the failure and retries after the sleep. server is null if args is
                        // not a ServerId.
                        EnvironmentManager.Instance.Log(true, "EventTypeManager", $"Failed to get event types from: {server.ServerHostname}");
                    }
                    else
                    {
                        lock (_lockObject)
                        {
                            foreach (var type in engTypes)
                            {
                                // Adds an entry only when the message is new, the ID is non-empty,
                                // and a localized text exists for that ID. The first English
                                // message wins.
                                if (!(!_eventTypes.ContainsKey(type.Message) && (type.ID != Guid.Empty) && dict.TryGetValue(type.ID, out var local)))
                                    continue;
                                _eventTypes.Add(type.Message, local);
                            }
                        }
                        _connected = true;
                        // One successful fetch ends the thread, so the types are never refreshed
                        // afterward.
                        break;
                    }
                }
                Thread.Sleep(sleepTime);
                sleepTime += 1000;
            }
        }
    }
}
