/*
 * Builds and caches a map from each event type's en-US message to its message in the current UI
 * culture, fetched once on a background thread through the ConfigurationManager. Init stores the
 * server and starts that thread. The thread retries with a growing delay until a fetch succeeds or
 * Close is called; on success it sets Connected and exits. All access to the map goes through
 * _lockObject, and EventTypes hands out a copy. LookupEventType returns the cached translation, or
 * formats the raw message when there is no entry yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Resources;
using System.Globalization;

using VideoOS.Platform;
using VideoOS.Event.PlatformPlugin.ConfigurationClient;
using VideoOS.Event.PlatformPlugin.Shared;
using VideoOS.Platform.Util;
using VideoOS.Platform.Live;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    /// <summary>
    /// The event type manager gets event types from the Configuration Server and caches them.
    /// </summary>
    public class EventTypeManager
    {
        /// <summary>
        /// Returns a snapshot copied under the lock, so callers can enumerate it while the fetch
        /// thread is still adding entries.
        /// </summary>
        public Dictionary<string, string> EventTypes
        {
            get
            {
                lock (_lockObject)
                {
                    return new Dictionary<string, string>(_eventTypes);
                }
            }
        }
        /// <summary>
        /// The key is an event type's en-US message and the value is the message with the same ID
        /// in the UI culture. For example, if ID g has en-US message "A" and translated message
        /// "B", the map holds "A" → "B".
        /// </summary>
        private Dictionary<string, string> _eventTypes = new Dictionary<string, string>();

        private ServerId _server;
        /// <summary>
        /// The fetch loop reads this before each attempt; setting it stops further retries but does
        /// not cut short a sleep already in progress.
        /// </summary>
        private bool _close;
        /// <summary>
        /// Becomes true only after a fetch got both lists and filled the map.
        /// </summary>
        private bool _connected;
        private List<Thread> _receiveThreads = new List<Thread>();
        private object _lockObject = new object();
        /// <summary>
        /// Initial retry delay in milliseconds; each attempt that does not succeed adds 1000 before
        /// the next.
        /// </summary>
        private int _retryTime = 3000;

        /// <summary>
        /// Default constructor
        /// </summary>
        public EventTypeManager()
        {
        }

        /// <summary>
        /// Initialize the EventTypeManager to get event types from the Configuration Server
        /// </summary>
        /// <param name="server">Server from which to get event types - must be an Event Server</param>
        public void Init(ServerId server)
        {
            _server = server;
            StartFetch(server);
        }

        public bool Connected
        {
            get { return _connected; }
        }

        /// <summary>
        /// Closes the EventTypeManager, making the fetch thread stop retrying
        /// </summary>
        public void Close()
        {
            _close = true;
        }

        /// <summary>
        /// Look up the event type name associated with a message, as set up in the DRARIVEL plugin
        /// </summary>
        /// <param name="message">Message to retrieve event type for</param>
        /// <returns>Event type as defined within the Configuration Server DRARIVEL Plugin</returns>
        public string LookupEventType(string message)
        {
            lock (_lockObject)
            {
                if (_eventTypes.ContainsKey(message))
                    return _eventTypes[message];
            }
            // Used when the message is not cached, which includes every call made before the first
            // fetch completes; the message is formatted through CommonData with empty IDs.
            return CommonData.FormatEventMessage(new VideoOS.EventServer.Util.ConfigFilterDetail(false, message, Guid.Empty, Guid.Empty, "", ""));
        }

        private void StartFetch(ServerId serverId)
        {
            Thread t = new Thread(new ParameterizedThreadStart(ReceiveThreadFunction));
            // The new thread copies both cultures from the caller, so the loop's check of
            // CurrentUICulture decides whether a second, translated fetch is needed.
            t.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            t.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            t.Name = "Get event types thread";
            // A background thread, so a fetch that is still retrying does not keep the process
            // alive.
            t.IsBackground = true;
            t.Start(serverId);
            _receiveThreads.Add(t);
        }

        private void ReceiveThreadFunction(object args)
        {
            int timeout = _retryTime;
            // Declared outside the loop, so IDs collected on an attempt that later fails stay
            // available to the next attempt.
            Dictionary<Guid, string> translatedMessages = new Dictionary<Guid, string>();

            while (_close == false)
            {
                if ((ConfigurationManager.Instance.IsConnected || ConfigurationManager.Instance.Connect()))
                {
                    ServerId serverId = args as ServerId;
                    // The en-US list supplies the keys of the map.
                    List<EventType> eventTypes = ConfigurationManager.Instance.GetEventTypes(new CultureInfo("en-US"));
                    List<EventType> translatedEventTypes;
                    // Under an en-US UI culture one request serves both lists, and each message
                    // maps to itself.
                    if (Thread.CurrentThread.CurrentUICulture.Name != "en-US")
                    {
                        translatedEventTypes = ConfigurationManager.Instance.GetEventTypes();
                    }
                    else
                    {
                        translatedEventTypes = eventTypes;
                    }
                    if (translatedEventTypes != null)
                    {
                        foreach (EventType et in translatedEventTypes)
                        {
                            if (et.ID != Guid.Empty)
                            {
                                translatedMessages[et.ID] = et.Message;
                            }
                        }
                    }
                    if (eventTypes != null && translatedEventTypes != null)
                    {
                        lock (_lockObject)
                        {
                            foreach (EventType et in eventTypes)
                            {
                                // Existing keys are kept, so if two types share an en-US message,
                                // the first one seen wins.
                                if (_eventTypes.ContainsKey(et.Message) == false)
                                {
                                    // A type with an empty ID or no translated counterpart gets no
                                    // entry, and lookups for it fall back to formatting.
                                    if (et.ID != Guid.Empty && translatedMessages.ContainsKey(et.ID))
                                    {
                                        _eventTypes.Add(et.Message, translatedMessages[et.ID]);
                                    }
                                }
                            }
                        }
                        _connected = true;
                        // A successful fetch ends the thread, and the map is not refreshed after
                        // that.
                        break;
                    }
                    else
                    {
                        EnvironmentManager.Instance.Log(true, "EventTypeManager", String.Format("Failed to get event types from: {0}", serverId.ServerHostname), null);
                    }
                }
                // The delay grows linearly: 3000 ms before the second attempt, 4000 before the
                // third, 5000 before the fourth. The loop also sleeps when the connection fails,
                // and in that case it writes no log entry.
                Thread.Sleep(timeout);
                timeout = timeout + 1000;
            }
        }
    }
}
