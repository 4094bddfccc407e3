/*
 * Keeps active subscription sessions by id. When a connection goes away, its session is parked so
 * that a reconnecting client can resume it within a timeout. GetOrCreateSession first tries to
 * resume a parked session for the same user from the client's last event id, and creates a new
 * session otherwise. SessionInactive moves an active session into the parked set, where a one-shot
 * timer discards it when the timeout elapses. Cache methods and timer callbacks all lock the same
 * InactiveSessions instance, so resuming and timing out cannot interleave.
 */
namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using Microsoft.Extensions.Logging;
    using VideoOS.Central.Util;
    using VideoOS.Common.EnvironmentServices;
    using VideoOS.Common.UserAuthentication;

    internal class SessionCache : ISessionCache
    {
        private readonly IFactory<ISession, IUser> _sessionFactory;
        private readonly InactiveSessions _inactiveSessions;
        private readonly ILogger _logger;

        public int InactiveTimeoutSeconds { get; }

        public SessionCache(
            IFactory<ISession, IUser> sessionFactory,
            IFactory<ITimer> timerFactory,
            int inactiveTimeoutSeconds,
            ILogger logger
        )
        {
            _sessionFactory = sessionFactory;
            _logger = logger;
            InactiveTimeoutSeconds = inactiveTimeoutSeconds;

            _inactiveSessions = new InactiveSessions(timerFactory, TimeSpan.FromSeconds(InactiveTimeoutSeconds), logger);
            // The timer callbacks lock the InactiveSessions instance, so the cache shares that lock.
            _lockObject = _inactiveSessions;
        }

        /// <summary>
        /// Holds only active sessions. The shown methods take a session out of one collection
        /// before adding it to the other, so it is never active and parked at once.
        /// </summary>
        private readonly Dictionary<Guid, ISession> _sessions = new Dictionary<Guid, ISession>();
        private object _lockObject = new object();
        /// <summary>
        /// Returns null after disposal. A parked session is resumed only if three things hold: its
        /// id is found, the user compares equal by name, SID and type, and the engine accepts
        /// lastGoodEventId. If any of these fails, the parked entry stays until its timer fires and
        /// a new session with a new SessionId is returned. For example, a different user
        /// reconnecting with someone else's id gets a new session.
        /// </summary>
        public ISession GetOrCreateSession(Guid sessionId, Guid lastGoodEventId, IUser user)
        {
            lock (_lockObject)
            {
                if (_disposedValue)
                {
                    return null;
                }

                var session =
                    _inactiveSessions.TryResumeSession(sessionId, lastGoodEventId, user);

                if (session != null)
                {
                    _logger.LogInformation("Events and Status session resumed : {SessionId}",
                        session.SessionId);
                }
                else
                {
                    session = _sessionFactory.Create(user);
                    _logger.LogInformation("Events and Status session created : {SessionId}",
                        session.SessionId);
                }

                _sessions.Add(session.SessionId, session);
                return session;
            }
        }

        /// <summary>
        /// Unknown ids and calls after disposal are ignored, so a second notice for the same
        /// session does nothing.
        /// </summary>
        public void SessionInactive(Guid sessionId)
        {
            lock (_lockObject)
            {
                if (_disposedValue)
                {
                    return;
                }

                if (_sessions.TryGetValue(sessionId, out var session))
                {
                    _sessions.Remove(sessionId);
                    session.SetSessionActiveState(false);
                    _inactiveSessions.Add(session);
                    _logger.LogInformation("Events and Status session set inactive : {SessionId}",
                        session.SessionId);
                }
            }
        }

        #region IDisposable Support

        private bool _disposedValue;

        /// <summary>
        /// Disposes the parked sessions and their timers while holding the shared lock, so a
        /// pending timeout callback waits. Sessions that are still active are not disposed here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    lock (_lockObject)
                    {
                        _inactiveSessions.Dispose();
                    }
                }

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Holds the parked sessions by id, each with its own timer, and is itself the lock shared
        /// with the outer cache and the timer callbacks. Its methods take no lock, so callers must
        /// already hold it.
        /// </summary>
        private class InactiveSessions : IDisposable
        {
            private readonly IFactory<ITimer> _timerFactory;
            private readonly TimeSpan _inactiveTimeout;
            private readonly ILogger _logger;
            private readonly Dictionary<Guid, InactiveSession> _inactiveSessions = new Dictionary<Guid, InactiveSession>();

            public InactiveSessions(IFactory<ITimer> timerFactory, TimeSpan inactiveTimeout, ILogger logger)
            {
                _timerFactory = timerFactory;
                _inactiveTimeout = inactiveTimeout;
                _logger = logger;
            }

            public void Add(ISession session)
            {
                _inactiveSessions.Add(session.SessionId, new InactiveSession(session, _timerFactory.Create(), _inactiveTimeout, this));
            }

            /// <summary>
            /// If the resume fails, the entry stays parked and its timer keeps running. If it
            /// succeeds, the entry is removed and disposed, which stops its timer but leaves the
            /// returned session alive.
            /// </summary>
            public ISession TryResumeSession(Guid sessionId, Guid lastGoodEventId, IUser user)
            {
                if (_inactiveSessions.TryGetValue(sessionId, out var inactiveSession))
                {
                    var resumedSession = inactiveSession.TryResumeSession(lastGoodEventId, user);
                    if (resumedSession != null)
                    {
                        _inactiveSessions.Remove(sessionId);
                        inactiveSession.Dispose();
                    }

                    return resumedSession;
                }

                return null;
            }

            /// <summary>
            /// Reached from a timer callback. An id that was already resumed or removed is ignored.
            /// </summary>
            public void RemoveInactiveSession(Guid sessionId)
            {
                if (_inactiveSessions.TryGetValue(sessionId, out var inactiveSession))
                {
                    _inactiveSessions.Remove(sessionId);
                    inactiveSession.Dispose();
                    _logger.LogInformation("Events and Status session discarded (timeout) : {SessionId}", sessionId);
                }
            }

            #region IDisposable Support

            private bool _disposedValue;

            protected virtual void Dispose(bool disposing)
            {
                if (!_disposedValue)
                {
                    if (disposing)
                    {
                        foreach (var inactiveSession in _inactiveSessions)
                        {
                            inactiveSession.Value.Dispose();
                        }
                    }

                    _disposedValue = true;
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            #endregion
        }

        /// <summary>
        /// Wraps one parked session with a timer that removes it from the owning InactiveSessions
        /// when the timeout elapses. The session reference is cleared when the session is resumed,
        /// so disposing the wrapper afterwards only stops the timer.
        /// </summary>
        private class InactiveSession : IDisposable
        {
            private readonly UserComparer _userComparer = new UserComparer();
            private InactiveSessions _sessionCache;
            private readonly ITimer _timer;
            private ISession _session;

            private int InactiveTimeoutSeconds { get; }

            public InactiveSession(ISession session, ITimer timer, TimeSpan inactiveTimeout, InactiveSessions sessionCache)
            {
                _session = session;
                _sessionCache = sessionCache;
                _timer = timer;
                timer.Elapsed += InactiveTimeout;
                timer.StartTimer(inactiveTimeout, Timeout.InfiniteTimeSpan);
            }


            /// <summary>
            /// Runs on the timer thread and takes the outer cache lock, which is the owning
            /// InactiveSessions instance.
            /// </summary>
            private void InactiveTimeout(object sender, EventArgs e)
            {
                // The field is read once so that the lock target cannot turn null between the
                // check and the lock; Dispose sets it to null.
                var sessionCache = _sessionCache;
                if (sessionCache == null)
                {
                    return;
                }

                lock (sessionCache)
                {
                    // Checked again under the lock, because a resume or disposal may have run
                    // while this callback waited.
                    if (_sessionCache == null || _session == null)
                    {
                        return;
                    }

                    _sessionCache.RemoveInactiveSession(_session.SessionId);
                }
            }

            /// <summary>
            /// The user check runs first, so a different user never triggers a resume attempt on
            /// the engine. Nothing changes unless both checks pass.
            /// </summary>
            internal ISession TryResumeSession(Guid lastGoodEventId, IUser user)
            {
                if (_session == null)
                {
                    return null;
                }

                if (_userComparer.Equals(_session.User, user) && _session.ResumeFromEvent(lastGoodEventId))
                {
                    var session = _session;
                    // Cleared so that the later Dispose of this wrapper leaves the handed-back
                    // session alone.
                    _session = null;

                    return session;
                }

                return null;
            }

            /// <summary>
            /// Disposes the session only if it was not resumed, and always disposes the timer. It
            /// also drops the back reference, so a late timer callback returns early.
            /// </summary>
            public void Dispose()
            {
                _session?.Dispose();
                _timer.Dispose();
                _sessionCache = null;
            }
        }
    }
}
