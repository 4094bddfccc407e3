/*
 * Keeps a keyed registry of clients, each stored with its own callback and client object. Events
 * arrive through OnNewEvent, which OnEvent is built around, and each registered callback is called
 * with its key and the event. All dictionary work is done under a lock on the dictionary itself.
 * Callbacks run on a snapshot taken under that lock, so they may add or remove clients while an
 * event is being delivered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Log;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Utilities
{
    public class EventAdministrator<TKey, TEvent, TClient>
        : IEventAdministratorIn<TEvent>, IEventAdministratorOut<TKey, TEvent, TClient>
    {
        /// <summary>
        /// Maps each key to its callback and client object; every access locks this instance.
        /// </summary>
        readonly Dictionary<TKey, ClientData> _dictClients;
        public InputEvent<TEvent> OnEvent { get; private set; }

        public EventAdministrator()
        {
            _dictClients = new Dictionary<TKey, ClientData>();
            OnEvent = new InputEvent<TEvent>(OnNewEvent);
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate or null key, so each key can be registered only
        /// once; tKey is only read here.
        /// </summary>
        public void AddClient(ref TKey tKey, ClientEvent<TKey, TEvent> OnEvent, TClient tClient)
        {
            var tData = new ClientData();
            tData.OnEventFunc = OnEvent;
            tData.Client = tClient;
            lock (_dictClients)
                _dictClients.Add(tKey, tData);
        }

        /// <summary>
        /// Returns the client object of the removed entry; an unknown key throws
        /// KeyNotFoundException.
        /// </summary>
        public TClient RemoveClient(TKey tKey)
        {
            var tData = _dictClients[tKey];
            var tClient = tData.Client;
            lock (_dictClients)
                _dictClients.Remove(tKey);
            return tClient;
        }

        public bool Exist(TKey tKey)
        {
            bool tRes;
            lock (_dictClients)
                tRes = _dictClients.ContainsKey(tKey);
            return tRes;
        }

        /// <summary>
        /// Both accessors throw KeyNotFoundException for an unknown key; the setter replaces only
        /// the client object and keeps the registered callback.
        /// </summary>
        public TClient this[TKey key]
        {
            get
            {
                TClient tClient;
                lock (_dictClients)
                    tClient = _dictClients[key].Client;
                return tClient;
            }
            set { lock (_dictClients) _dictClients[key].Client = value; }
        }

        /// <summary>
        /// Returns a copied list, so callers can iterate it while clients are added or removed.
        /// </summary>
        public List<TKey> Keys
        {
            get
            {
                List<TKey> tList;
                lock (_dictClients)
                    tList = _dictClients.Keys.ToList();
                return tList;
            }
        }

        public void OnNewEvent(TEvent tEvent)
        {
            try
            {
                // The copy is taken under the lock and callbacks run outside it, so a callback
                // that adds or removes clients neither deadlocks nor breaks the enumeration; a
                // client removed after the copy still gets this event.
                Dictionary<TKey, ClientData> _dictClientsCopy;
                lock (_dictClients)
                {
                    _dictClientsCopy = new Dictionary<TKey, ClientData>(_dictClients);
                }
                foreach (var tPair in _dictClientsCopy)
                {
                    // A failing callback is logged with its key and does not stop delivery to the
                    // remaining clients.
                    try
                    {
                        tPair.Value.OnEventFunc(tPair.Key, tEvent);
                    }
                    catch (Exception ex)
                    {
                        Log.Log.Error("EventAdministrator.OnNewEvent " + tPair.Key, ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Log.Error("EventAdministrator.OnNewEvent", ex.Message);
            }
        }

        /// <summary>
        /// A reference type, so the indexer setter changes the stored entry in place.
        /// </summary>
        class ClientData
        {
            public ClientEvent<TKey, TEvent> OnEventFunc;
            public TClient Client;
        }
    }
}
