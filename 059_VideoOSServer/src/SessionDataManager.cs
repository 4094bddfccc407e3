/*
 * Holds live SessionData objects keyed by SessionDataId behind a single lock on the dictionary,
 * and disposes entries that have been idle past their own MaxIdleToDispose. The first Store
 * creates a timer that runs IdleCheck every 5 seconds; Remove tears it down once the dictionary is
 * empty, so a later Store starts it again. IdleCheck does not delete entries itself: it calls
 * Dispose on each expired one, and SessionData.Dispose calls back into Remove on the same thread,
 * which the reentrant lock allows.
 */
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Server
{
    /// <summary>
    /// Manager to store and retrieve Session data
    /// </summary>
    internal sealed class SessionDataManager : ISessionDataManager, System.IDisposable
    {
        private Dictionary<long, SessionData> _sessionDataDictionary;
        private volatile System.Threading.Timer _pollTimer;

        private bool disposedValue;

        /// <summary>
        /// Get/Set the singleton manager used for session data
        /// </summary>
        public static ISessionDataManager Instance { get; set; }

        static SessionDataManager()
        {
            Instance = new SessionDataManager();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SessionDataManager()
        {
            _sessionDataDictionary = new Dictionary<long, SessionData>();
        }

        /// <summary>
        /// Store session data in the manager
        /// </summary>
        /// <param name="sessionData">Session Data</param>
        public void Store(SessionData sessionData)
        {
            if (sessionData == null) { throw new System.ArgumentNullException("sessionData"); }
            // Store resets LastAccess, so storing an entry again restarts its idle countdown;
            // Query does not touch it.
            sessionData.LastAccess = System.DateTime.UtcNow;
            lock (_sessionDataDictionary)
            {
                // The indexer overwrites any entry with the same ID rather than throwing.
                _sessionDataDictionary[sessionData.SessionDataId] = sessionData;
                if (_pollTimer == null)
                {
                    // The first tick fires 5 seconds after the first store, then every 5 seconds.
                    _pollTimer = new System.Threading.Timer(IdleCheck, null, 5000, 5000);
                }
            }
        }

        /// <summary>
        /// Query the session data for a given ID
        /// </summary>
        /// <param name="sessionDataId">Session Data ID</param>
        /// <returns>Stored Session Data</returns>
        public SessionData Query(long sessionDataId)
        {
            SessionData sessionData = null;
            lock (_sessionDataDictionary)
            {
                // Returns null for an unknown ID, including one already removed by idle expiry.
                if (_sessionDataDictionary.TryGetValue(sessionDataId, out sessionData))
                {
                    return sessionData;
                }
            }
            return null;
        }

        /// <summary>
        /// Remove session data from the manager
        /// </summary>
        /// <param name="sessionData">Session Data to remove</param>
        public void Remove(SessionData sessionData)
        {
            if (sessionData == null) { throw new System.ArgumentNullException("sessionData"); }
            lock (_sessionDataDictionary)
            {
                if (_sessionDataDictionary.ContainsKey(sessionData.SessionDataId))
                {
                    _sessionDataDictionary.Remove(sessionData.SessionDataId);
                }
                // if collection is empty, stop and remove the timer
                if(!_sessionDataDictionary.Any())
                {
                    // When the last entry expires, this runs from inside IdleCheck on the timer
                    // thread, so the timer stops itself.
                    _pollTimer.Change(-1, -1);
                    _pollTimer.Dispose();
                    _pollTimer = null;
                }
            }
        }

        private void IdleCheck(object state)
        {
            lock (_sessionDataDictionary)
            {
                System.DateTime now = System.DateTime.UtcNow;
                List<long> itemsToDispose = new List<long>();

                foreach (long sessionDataId in _sessionDataDictionary.Keys)
                {
                    SessionData sessionData = _sessionDataDictionary[sessionDataId];
                    // Example: with a MaxIdleToDispose of 30 s and a LastAccess of T, the entry
                    // qualifies at the first check after T+30 s, which can be up to 5 s later.
                    System.DateTime deltaSpan = sessionData.LastAccess + sessionData.MaxIdleToDispose;
                    if (deltaSpan < now)
                    {
                        itemsToDispose.Add(sessionDataId);
                    }
                }
                // dispose the entries outside of the enumeration otherwise an InvalidOperationException will be thrown
                foreach (long itemId in itemsToDispose)
                {
                    SessionData removeItem = _sessionDataDictionary[itemId];
                    // Dispose calls Remove, which takes the same lock again on this thread and
                    // deletes the entry.
                    removeItem.Dispose();
                }
            }
        }

        private void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Clear drops the entries without disposing them.
                    _sessionDataDictionary.Clear();
                    if (_pollTimer != null)
                    {
                        _pollTimer.Change(-1, -1);
                        _pollTimer.Dispose();
                        _pollTimer = null;
                    }
                    // After this, Instance stays null until something assigns a new manager.
                    Instance = null;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
