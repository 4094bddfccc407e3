/*
 * Keeps a table of clients keyed by TKey, each with its own event callback, and passes every event
 * given to OnNewEvent to all of them. The table is guarded by locking the dictionary itself.
 * OnEvent exposes OnNewEvent as the input delegate for event sources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.Portable.Utilities
{
    public class EventAdministrator<TKey, TEvent, TClient> : IEventAdministratorIn<TEvent>,
        IEventAdministratorOut<TKey, TEvent, TClient>
    {
        private class ClientData
        {
            public ClientEvent<TKey, TEvent> OnEventFunc;
            public TClient Client;
        }

        private Dictionary<TKey, ClientData> _dictClients;

        public InputEvent<TEvent> OnEvent { get; private set; }

        public EventAdministrator()
        {
            _dictClients = new Dictionary<TKey, ClientData>();
            OnEvent = OnNewEvent;
        }

        /// <summary>
        /// Dictionary.Add rejects a duplicate key with an ArgumentException; the key is passed by
        /// ref but not changed here.
        /// </summary>
        public void AddClient(ref TKey tKey, ClientEvent<TKey, TEvent> OnEvent, TClient tClient)
        {
            var clientData = new ClientData
            {
                OnEventFunc = OnEvent,
                Client = tClient
            };

            lock (_dictClients)
            {
                _dictClients.Add(tKey, clientData);
            }
        }

        public TClient RemoveClient(TKey tKey)
        {
            // A missing key throws KeyNotFoundException.
            var tClient = _dictClients[tKey].Client;

            lock (_dictClients)
            {
                _dictClients.Remove(tKey);
            }

            return tClient;
        }

        public bool Exist(TKey tKey)
        {
            lock (_dictClients)
            {
                return _dictClients.ContainsKey(tKey);
            }
        }

        public TClient this[TKey key]
        {
            get
            {
                lock (_dictClients)
                {
                    // Both accessors throw KeyNotFoundException for an unknown key; the setter
                    // replaces the client object but keeps its callback.
                    return _dictClients[key].Client;
                }
            }
            set
            {
                lock (_dictClients)
                {
                    _dictClients[key].Client = value;
                }
            }
        }

        public List<TKey> Keys  
        {
            get
            {
                lock (_dictClients)
                {
                    // Returns a snapshot list, so later additions or removals do not change it.
                    return _dictClients.Keys.ToList();
                }
            }
        }

        public void OnNewEvent(TEvent tEvent)
        {
            try
            {
                Dictionary<TKey, ClientData> dictTemp;
                lock (_dictClients)
                {
                    // Callbacks run on a copy taken under the lock, so a callback may add or
                    // remove clients without breaking the enumeration, and the lock is not held
                    // while client code runs.
                    dictTemp = new Dictionary<TKey, ClientData>(_dictClients);
                }

                foreach (var keyValuePair in dictTemp)
                {
                    try
                    {
                        keyValuePair.Value.OnEventFunc(keyValuePair.Key, tEvent);
                    }
                    catch (Exception exc)
                    {
                        // A failing client is logged at debug level with its key, and the
                        // remaining clients still receive the event.
                        Logger.Instance.Log(LogContent.Debug, "EventAdministrator.OnNewEvent " + keyValuePair.Key, exc.Message);
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.Instance.Log(LogContent.Error, "EventAdministrator.OnNewEvent", exc.Message);
            }
        }
    }
}
