/*
 * Creates live sessions, keeps them by session id for later lookup, and drops each one when it
 * raises SessionClosed, whether it closed itself or the manager closed it. Once the manager is
 * closed, all its open sessions have been closed and new sessions are refused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Transact.Server.Logging;

namespace VideoOS.Transact.Server.Session
{
    internal class LiveSessionManager
    {
        private readonly ILiveTransactionLineProvider _liveTransactionLineProvider;
        private readonly ILog _log;
        private readonly Dictionary<Guid, LiveSession> _sesions = new Dictionary<Guid, LiveSession>();
        private readonly object _sessionsLock = new object();
        private bool _closed;

        public LiveSessionManager(ILiveTransactionLineProvider liveTransactionLineProvider, ILog log)
        {
            _liveTransactionLineProvider = liveTransactionLineProvider;
            _log = log;
        }

        /// <summary>
        /// Returns null after Close, so callers must check the result.
        /// </summary>
        public LiveSession StartLiveSession(Guid sourceId)
        {
            LiveSession session;
            lock (_sessionsLock)
            {
                if (_closed)
                {
                    return null;
                }

                session = new LiveSession(sourceId, _liveTransactionLineProvider);
                session.SessionClosed += (s, e) =>
                {
                    // Session must remove itself when closed.
                    // The server reaps the session after timeout.
                    RemoveSession(session.SessionId);
                };

                _sesions.Add(session.SessionId, session);
            }

            _log.Debug(this, "Live session started. Id: " + session.SessionId);

            return session;
        }

        public bool TryGetLiveSession(Guid sessionId, out LiveSession session)
        {
            lock (_sessionsLock)
            {
                return _sesions.TryGetValue(sessionId, out session);
            }
        }

        public void Close()
        {
            lock (_sessionsLock)
            {
                // ToList copies the entries because each Close raises SessionClosed, whose handler
                // calls RemoveSession and edits the dictionary. The lock is reentrant on this
                // thread, so that removal runs without blocking.
                foreach (var session in _sesions.ToList())
                {
                    session.Value.Close();
                }

                // Set under the same lock that StartLiveSession checks, so no session can be added
                // after this point.
                _closed = true;
            }
        }

        private void RemoveSession(Guid sessionId)
        {
            bool removed;
            lock (_sessionsLock)
            {
                removed = _sesions.Remove(sessionId);
            }

            // Logs only on an actual removal, so closing the same session twice logs it once.
            if (removed)
            {
                _log.Debug(this, "Live session stopped. Id: " + sessionId);
            }
        }
    }
}
