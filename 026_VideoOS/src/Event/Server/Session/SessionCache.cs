using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.EnvironmentServices;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Session;
using static VideoOS.EventServer.Utils.TaskExtensions;

namespace VideoOS.Event.Server.Session
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    /// <summary>
    /// Cache of user IDs based on session IDs.
    /// </summary>
    public class SessionCache : ISessionCache, IDisposable
    {
        #region Private members

        /// <summary>
        /// Default delay
        /// </summary>
        private const int DefaultDelay = 5 * 1000;

        /// <summary>
        /// Default expiry time
        /// </summary>
        private const int DefaultExpiryTime = 5 * 60 * 1000;

        /// <summary>
        /// Cache to hold user ids.
        /// </summary>
        private ConcurrentDictionary<Guid, SessionCacheData> _cache;
        /// <summary>
        /// Cancellation token
        /// </summary>
        private CancellationTokenSource _cancellationToken;
        /// <summary>
        /// Delay when iterating the cache
        /// </summary>
        private int _delay;

        /// <summary> 
        /// Expiry time
        /// </summary>
        private int _expiryTime;

        /// <summary>
        /// Started
        /// </summary>
        private bool started;

        /// <summary>
        /// Event of updated session
        /// </summary>
        private event EventHandler<SessionCacheEventArgs> _sessionUpdatedEvent;
        /// <summary>
        /// Event of deleted session
        /// </summary>
        private event EventHandler<SessionCacheEventArgs> _sessionDeletedEvent;
        /// <summary>
        /// Disposed
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Date time service to be used.
        /// </summary>
        private readonly IDateTimeService _timeService;

        #endregion

        #region .ctor and destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SessionCache"/> class.
        /// </summary>
        public SessionCache(IDateTimeService timeService)
            : this(DefaultDelay, DefaultExpiryTime, timeService)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SessionCache"/> class.
        /// </summary>
        /// <param name="delay">Delay time in milliseconds.</param>
        /// <param name="expiryTime">Expiry time in milliseconds.</param>
        /// <param name="timeService">Date time sevice to be used.</param>
        public SessionCache(int delay, int expiryTime, IDateTimeService timeService)
        {
            // The time service is stored before the argument checks, but nothing reads it if the
            // constructor throws.
            _timeService = timeService;

            // Zero is accepted for both values: a zero delay reschedules cleanup with no pause,
            // and a zero expiry makes every entry due on the next pass.
            if (delay < 0)
            {
                throw new ArgumentException("delay cannot be negative");
            }

            if (expiryTime < 0)
            {
                throw new ArgumentException("expiryTime cannot be negative");
            }

            _delay = delay;
            _expiryTime = expiryTime;

            // A concurrent dictionary lets callers add, read and touch sessions while the cleanup
            // loop enumerates and removes entries on another thread.
            _cache = new ConcurrentDictionary<Guid, SessionCacheData>();
        }

        #endregion

        #region ISessionCache Members

        /// <summary>
        /// Session updated happened event
        /// </summary>
        public event EventHandler<SessionCacheEventArgs> SessionUpdated
        {
            add
            {
                _sessionUpdatedEvent += value;
            }

            remove
            {
                _sessionUpdatedEvent -= value;
            }
        }

        /// <summary>
        /// Session deleted event
        /// </summary>
        public event EventHandler<SessionCacheEventArgs> SessionDeleted
        {
            add
            {
                _sessionDeletedEvent += value;
            }

            remove
            {
                _sessionDeletedEvent -= value;
            }
        }
        /// <summary>
        /// Start the session cache.
        /// </summary>
        public void Start()
        {
            // A second Start while running does nothing, so only one cleanup loop runs per start;
            // Close clears the flag so the cache can be started again.
            if (!started)
            {
                // The loop captures this token by value, so cancelling it stops the loop even
                // after the field is set to null.
                _cancellationToken = new CancellationTokenSource();
                Task.Factory.StartNew(() => CacheCleanupLoop(_cancellationToken.Token));
                started = true;
            }
        }

        /// <summary>
        /// Close the session cache.
        /// </summary>
        public void Close()
        {
            // Cancelling stops the loop at its next check; a pass already under way still
            // finishes, and entries stay in the cache.
            ClearCancellationToken();
            started = false;
        }

        /// <summary>
        /// Add user ids to the cache for a specific session.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="userIds">User ids</param>
        public void AddUserIds(Guid sessionId, IEnumerable<IUser> userIds)
        {
            // The add factory and update delegate may run more than once under contention, so the
            // updated event can fire more than once for a single call.
            _cache.AddOrUpdate(sessionId, key =>
                                          {
                                              // On a new session listeners receive the caller's
                                              // sequence itself, not the copy held by the new
                                              // cache data.
                                              FireSessionUpdated(key, userIds);
                                              return new SessionCacheData(_expiryTime, userIds, _timeService);
                                          },
                               (key, cacheData) =>
                               {
                                   // Adding merges into a copy of the existing set, so a user
                                   // already present stays once and the session's expiry restarts.
                                   lock (cacheData)
                                   {
                                       HashSet<IUser> merged = new HashSet<IUser>(cacheData.UserIds);
                                       merged.UnionWith(userIds);
                                       cacheData.UserIds = merged;
                                   }
                                   cacheData.ResetTimeout();
                                   FireSessionUpdated(key, cacheData.UserIds);
                                   return cacheData;
                               });
        }

        /// <summary>
        /// Set the user ids for a specific session and overwrite the old one.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="userIds">User ids</param>
        public void SetUserIds(Guid sessionId, IEnumerable<IUser> userIds)
        {
            _cache.AddOrUpdate(sessionId, key =>
            {
                FireSessionUpdated(key, userIds);
                return new SessionCacheData(_expiryTime, userIds, _timeService);
            },
                                (key, cacheData) =>
                                {
                                    // Setting replaces the set with a copy, so later changes to
                                    // the caller's sequence do not reach the cache.
                                    cacheData.UserIds = new HashSet<IUser>(userIds);
                                    cacheData.ResetTimeout();
                                    FireSessionUpdated(key, cacheData.UserIds);
                                    return cacheData;
                                });
        }

        /// <summary>
        /// Get Users for a session. Resets timeout for that session.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <returns>User ids</returns>
        public IEnumerable<IUser> GetUserIds(Guid sessionId)
        {
            ISet<IUser> userIds;
            SessionCacheData cacheData;
            // A session that is not cached yields a new empty set and raises no event; a cached
            // one has its expiry restarted and raises an updated event on every read.
            if (_cache.TryGetValue(sessionId, out cacheData))
            {
                // The live set is returned, so a caller that changes it changes the cached
                // session.
                userIds = cacheData.UserIds;
                cacheData.ResetTimeout();
                FireSessionUpdated(sessionId, userIds);
            }
            else
            {
                userIds = new HashSet<IUser>();
            }

            return userIds;
        }

        /// <summary>
        /// Extend the session timeout for the specific session.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        public void Touch(Guid sessionId)
        {
            // Touching is a read whose result is dropped, so it also raises the updated event and
            // does nothing for an unknown session.
            GetUserIds(sessionId);
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Dispose this instance
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Dispose method
        /// </summary>
        /// <param name="disposing">Are we disposing</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // Only the cancellation source is released here; cached entries stay and no
                // deleted events are raised.
                if (disposing)
                {
                    // do cleanup
                    ClearCancellationToken();
                }

                _disposed = true;
            }
        }
        #endregion
        #region Internal methods
        /// <summary>
        /// Peek user ids for a session. The timeout for the session is not updated on this method.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <returns>User ids</returns>
        internal IEnumerable<IUser> PeekUserIds(Guid sessionId)
        {
            ISet<IUser> userIds;
            SessionCacheData cacheData;
            // Unlike GetUserIds, this neither restarts the expiry nor raises an event, so the
            // cleanup loop can still remove the session on schedule.
            if (_cache.TryGetValue(sessionId, out cacheData))
            {
                userIds = cacheData.UserIds;
            }
            else
            {
                userIds = new HashSet<IUser>();
            }

            return userIds;
        }
        #endregion
        #region Private methods
        /// <summary>
        /// Clear cancellation token
        /// </summary>
        private void ClearCancellationToken()
        {
            if (_cancellationToken != null)
            {
                // Cancel comes before Dispose so the running loop sees cancellation rather than a
                // disposed token source.
                _cancellationToken.Cancel();
                _cancellationToken.Dispose();
                _cancellationToken = null;
            }
        }
        /// <summary>
        /// Fire the session updated event if there is a listener.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="userIds">User ids</param>
        private void FireSessionUpdated(Guid sessionId, IEnumerable<IUser> userIds)
        {
            // The delegate is copied into a local so a listener leaving between the null check and
            // the call cannot cause a null reference.
            EventHandler<SessionCacheEventArgs> sessionUpdatedEvent = _sessionUpdatedEvent;
            if (sessionUpdatedEvent != null)
            {
                sessionUpdatedEvent(this, new SessionCacheEventArgs(sessionId, userIds));
            }
        }

        /// <summary>
        /// Fire the session deleted event if there is a listener.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="userIds">User ids</param>
        private void FireSessionDeleted(Guid sessionId, IEnumerable<IUser> userIds)
        {
            // Deleted listeners are read from the same kind of local copy as updated listeners,
            // for the same reason.
            EventHandler<SessionCacheEventArgs> sessionDeletedEvent = _sessionDeletedEvent;
            if (sessionDeletedEvent != null)
            {
                sessionDeletedEvent(this, new SessionCacheEventArgs(sessionId, userIds));
            }
        }

        /// <summary>
        /// Start loop to remove expired cached session data
        /// </summary>
        /// <param name="cancellationToken">Cancellation token</param>
        private void CacheCleanupLoop(CancellationToken cancellationToken)
        {
            try
            {
                // A loop rescheduled just before Close exits here without scanning the cache.
                cancellationToken.ThrowIfCancellationRequested();
                try
                {
                    // One timestamp serves the whole pass, so every entry is compared against the
                    // same instant.
                    DateTime nowUtc = _timeService.UtcNow;

                    // Enumerating a concurrent dictionary does not lock it, so entries added or
                    // touched during the pass may or may not be seen.
                    foreach (KeyValuePair<Guid, SessionCacheData> kvp in _cache)
                    {
                        SessionCacheData removedValue;
                        // Only the thread whose TryRemove succeeds raises the deleted event, so
                        // each removal is reported once.
                        if (kvp.Value.Timeout <= nowUtc &&
                            _cache.TryRemove(kvp.Key, out removedValue))
                        {
                            FireSessionDeleted(kvp.Key, kvp.Value.UserIds);
                        }
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Errors in one pass are logged and the loop goes on to the next pass, so a
                    // faulty listener does not stop expiry.
                    Log.Error(this, string.Format(CultureInfo.InvariantCulture,
                        "Error in SessionCache main inner loop with message: {0}",
                        ex.Message), ex);
                }

                // wait for the delay time before continuing with the work
                // Note that we are using ContinueAfterDelay when we want to "unwind the stack" instead of simply sleeping inside the loop 
                cancellationToken.ThrowIfCancellationRequested();
                // Each pass schedules the next as a new task instead of looping, so the stack does
                // not grow; with the 5000 ms default delay a session expires between 0 and about 5
                // seconds after its timeout.
                Task.Factory.StartNew(() => { }, cancellationToken).ContinueAfterDelay(_delay,
                    x => CacheCleanupLoop(cancellationToken));
            }
            catch (OperationCanceledException)
            {
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(this, string.Format(CultureInfo.InvariantCulture,
                    "Error in SessionCache main loop with message: {0}",
                    ex.Message));
            }
        }
        #endregion
    }
    /// <summary>
    /// Class with data to store in the cache.
    /// </summary>
    internal class SessionCacheData
    {
        #region Private members

        /// <summary>
        /// Cache timeout.
        /// </summary>
        private int _cacheTimeout;

        /// <summary>
        /// Date time service to be used.
        /// </summary>
        private readonly IDateTimeService _timeService;
        #endregion
        #region Properties

        /// <summary>
        /// Gets the timeout.
        /// </summary>
        /// <value>The timeout.</value>
        public DateTime Timeout { get; private set; }

        /// <summary>
        /// Gets or sets the user ids.
        /// </summary>
        /// <value>The user ids.</value>
        public ISet<IUser> UserIds { get; set; }

        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SessionCacheData"/> class.
        /// </summary>
        /// <param name="cacheTimeout">The cache timeout.</param>
        /// <param name="userIds">The user ids.</param>
        /// <param name="timeService">Date time service to be used.</param>
        public SessionCacheData(int cacheTimeout, IEnumerable<IUser> userIds, IDateTimeService timeService)
        {
            _cacheTimeout = cacheTimeout;
            _timeService = timeService;
            // The user list is copied into a new set, so duplicates collapse and later changes to
            // the caller's sequence are not seen.
            UserIds = new HashSet<IUser>(userIds);
            ResetTimeout();
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Reset the timeout.
        /// </summary>
        public void ResetTimeout()
        {
            // Expiry counts from now; for example, with the 300000 ms default, a touch at 10:00:00
            // UTC sets the timeout to 10:05:00 UTC.
            Timeout = _timeService.UtcNow.AddMilliseconds(_cacheTimeout);
        }
        #endregion
    }
}
