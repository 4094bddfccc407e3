/*
 * Manages line fetch sessions. Callers start a session with a filter, poll it for lines and stop
 * it, while a background thread closes sessions that nobody has polled for a while. Every public
 * call except GetSessionFilter checks read permission first. Session creation, lookup, polling and
 * removal each run under _sessionLock, so they happen one at a time. _sessions holds the live
 * sessions and _sessionTime the last activity per id, which the cleanup thread compares against a
 * two-minute limit. Derived managers supply session creation and the default conditions for users
 * without access control read rights; derived sessions supply start, close, line retrieval and
 * update handling.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Schedulers;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.Common.Domain.Authorization;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Util;
using VideoOS.Central.Util;

// ReSharper disable once CheckNamespace
namespace VideoOS.EventServer.Common.Domain.FetchSession.Common
{
    /// <summary>
    /// Line fetch manager base class
    /// </summary>
    /// <typeparam name="T">Fetch filter</typeparam>
    /// <typeparam name="TK">Type of session</typeparam>
    /// <typeparam name="TP">Value type of updates</typeparam>
    public abstract partial class LineFetchManager<T, TK, TP> : ILineFetchManager<T>
        where T : Filter, new()
        where TK : LineFetchSession<T>
    {
        /// <summary>
        /// Idle limit: the cleanup thread closes a session that has not been polled for two
        /// minutes.
        /// </summary>
        private readonly TimeSpan _timeOut = new TimeSpan(0, 2, 0);

        private readonly IModuleAuthorization _alarmSecurityHandler;
        private readonly IAccessControlSecurityHandler _accessControlSecurityHandler;
        private readonly ILineFetchUpdateController<TP> _lineFetchUpdateController;
        /// <summary>
        /// _sessions and _sessionTime share keys. StartSession adds to both, and StopSession and
        /// the cleanup sweep remove from both.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, TK> _sessions = new ConcurrentDictionary<Guid, TK>();
        private readonly ConcurrentDictionary<Guid, DateTime> _sessionTime = new ConcurrentDictionary<Guid, DateTime>();
        private readonly object _sessionLock = new object();
        private bool _stop;
        private Thread _cleanUpThread;
        private readonly TaskFactory _taskFactory;
        private Task _completionTask;
        private readonly LimitedConcurrencyLevelTaskScheduler _updateScheduler;
        private readonly List<TP> _waitingUpdates = new List<TP>();

        protected LineFetchManager(IModuleAuthorization alarmSecurityHandler, IAccessControlSecurityHandler accessControlSecurityHandler, ILineFetchUpdateController<TP> lineFetchUpdateController)
        {
            _alarmSecurityHandler = alarmSecurityHandler ?? throw new ArgumentNullException(nameof(alarmSecurityHandler));
            _accessControlSecurityHandler = accessControlSecurityHandler ?? throw new ArgumentNullException(nameof(accessControlSecurityHandler));
            _lineFetchUpdateController = lineFetchUpdateController ?? throw new ArgumentNullException(nameof(lineFetchUpdateController));
            // At most 100 tasks created through _taskFactory run at the same time.
            _updateScheduler = new LimitedConcurrencyLevelTaskScheduler(100);
            _taskFactory = new TaskFactory(_updateScheduler);
            // The subscription made here is removed in Close. Until then the controller holds a
            // reference to this manager and keeps delivering updates to it.
            lineFetchUpdateController.LineFetchUpdateEvent += UpdateControllerLineFetchUpdateEvent;
        }
        
        /// <summary>
            /// Starts filter.
            /// </summary>
        public void Start()
        {
            // Start must be called for idle sessions to expire, because the cleanup sweep runs
            // only on this thread.
            _cleanUpThread = new Thread(CleanUpThreadFunc, ThreadConstants.DefaultThreadStackSize) { Name = "Line session clean up thread" };
            _cleanUpThread.Start();
        }

        /// <summary>
        /// Stops filter.
        /// </summary>
        public void Close()
        {
            // Setting _stop first makes the cleanup loop exit within about 100 ms.
            _stop = true;
            lock (_sessionLock)
            {
                foreach (TK session in _sessions.Values)
                {
                    session.Close();
                }
            }
            _lineFetchUpdateController.LineFetchUpdateEvent -= UpdateControllerLineFetchUpdateEvent;

            // Waits up to 3 seconds for the cleanup thread to finish, then aborts it.
            if (_cleanUpThread != null && !_cleanUpThread.Join(3000))
            {
                _cleanUpThread.Abort();
            }
        }

        private void CleanUpThreadFunc()
        {
            var counter = 0;
            while (!_stop)
            {
                // The loop sleeps 100 ms per pass, so a sweep runs about every 600 × 100 ms = 60
                // s, while _stop is still checked every 100 ms. As a result an idle session can
                // live up to about three minutes before it is closed.
                if (counter == 600)
                {
                    counter = 0;
                    var expiredIds = new List<Guid>();
                    foreach (var result in _sessionTime)
                    {
                        // The cutoff is recomputed for each entry. A session last polled more than
                        // two minutes ago counts as expired.
                        if (result.Value < DateTime.UtcNow.Subtract(_timeOut))
                        {
                            TK line;
                            lock (_sessionLock)
                            {
                                // Removing under _sessionLock keeps the removal from overlapping a
                                // GetLines call on the same session.
                                _sessions.TryRemove(result.Key, out line);
                            }
                            if (line != null)
                            {
                                line.Close();
                                expiredIds.Add(result.Key);
                            }
                        }
                    }
                    foreach (var id in expiredIds)
                    {
                        _sessionTime.TryRemove(id, out _);
                    }
                }
                counter++;
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Start session lines
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="userIds"></param>
        public Guid StartSession(T filter, IUser[] userIds)
        {
            // Permission is checked before any state changes, so a refused caller creates nothing.
            _alarmSecurityHandler.ThrowIfCannotRead(userIds);
            TK lineFetchSession;
            lock (_sessionLock)
            {
                if (!_accessControlSecurityHandler.HasAccessControlReadAccess(userIds))
                {
                    // The default conditions are appended to the caller's own filter object; e.g.
                    // two conditions plus one default become three. Null conditions count as none.
                    filter.Conditions = (filter.Conditions ?? Enumerable.Empty<Condition>()).Concat(CreateDefaultConditions()).ToArray();
                }
                // The session is created with the already restricted filter. Its id is registered
                // with the current time, so the idle clock starts now.
                lineFetchSession = CreateLineFetchSession(filter, userIds);
                _sessions.TryAdd(lineFetchSession.Id, lineFetchSession);
                _sessionTime.TryAdd(lineFetchSession.Id, DateTime.UtcNow);
            }

            return lineFetchSession.Id;
        }

        /// <summary>
        /// Stops session
        /// </summary>
        /// <param name="id">Session Id</param>
        /// <param name="userIds"></param>
        public void StopSession(Guid id, IUser[] userIds)
        {
            _alarmSecurityHandler.ThrowIfCannotRead(userIds);
            bool removed;
            TK line;
            lock (_sessionLock)
            {
                // The session is closed while the lock is still held, so no concurrent GetLines
                // can reach it after it has been removed.
                removed = _sessions.TryRemove(id, out line);
                line?.Close();
            }
            _sessionTime.TryRemove(id, out _);
            // The timestamp is removed even when no session existed. An unknown id then raises
            // UnknownSession.
            if (!removed)
            {
                throw new AlarmServiceFaultException(String.Empty, AlarmFaultType.UnknownSession);
            }
        }

        /// <summary>
        /// Get lines
        /// </summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="maxCount">Maximum number of lines</param>
        /// <param name="userIds"></param>
        /// <returns>Update data</returns>
        public FetchUpdateData GetLines(Guid sessionId, int maxCount, IUser[] userIds)
        {
            _alarmSecurityHandler.ThrowIfCannotRead(userIds);
            lock (_sessionLock)
            {
                if (_sessions.TryGetValue(sessionId, out var session))
                {
                    // Sessions start lazily on their first poll, not when they are created.
                    if (!session.IsRunning)
                    {
                        session.Start();
                    }
                    var newTime = DateTime.UtcNow;
                    // Each poll resets the idle clock, which keeps the session from expiring.
                    _sessionTime.AddOrUpdate(sessionId, newTime, (key, oldValue) => newTime);
                    // Lines are fetched while the lock is held, so polls on all sessions of this
                    // manager run one at a time.
                    return session.GetLines(maxCount);
                }
                throw new AlarmServiceFaultException("Unknown session", AlarmFaultType.UnknownSession);
            }
        }

        public T GetSessionFilter(Guid sessionId)
        {
            lock (_sessionLock)
            {
                if (_sessions.TryGetValue(sessionId, out var session))
                {
                    return session.Filter;
                }
                throw new AlarmServiceFaultException("Unknown session", AlarmFaultType.UnknownSession);
            }
        }

        /// <summary>
        /// Create Line Fetch Session
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="userIds"></param>
        /// <returns></returns>
        protected abstract TK CreateLineFetchSession(T filter, IUser[] userIds);

        /// <summary>
        /// Create default condition filter for restricting access without Access Control read permissions.
        /// </summary>
        /// <returns></returns>
        protected abstract Condition[] CreateDefaultConditions();
    }

    /// <summary>
    /// Line fetch session implementation base class
    /// </summary>
    public abstract class LineFetchSession<T> where T : Filter, new()
    {
        /// <summary>
        /// Session Identifier
        /// </summary>
        public Guid Id => _id;

        /// <summary>
        /// Filter
        /// </summary>
        public abstract T Filter { get; }
        
        /// <summary>
        /// True if filter is running
        /// </summary>
        public abstract bool IsRunning { get; }

        /// <summary>
        /// Copy filter
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        protected static T Copy(T filter)
        {
            // Copy builds a new filter and new Condition and OrderBy objects, so changing the
            // copy's arrays or entries leaves the source filter unchanged. The Value and
            // ExtensionData objects are still shared references.
            var resultFilter = new T
            {
                ExtensionData = filter.ExtensionData
            };

            // A null array stays null in the copy and does not become empty.
            if (filter.Conditions != null)
            {
                var conditionArray = new Condition[filter.Conditions.Length];
                for (var i = 0; i < filter.Conditions.Length; i++)
                {
                    var condition = new Condition
                    {
                        Operator = filter.Conditions[i].Operator,
                        Target = filter.Conditions[i].Target,
                        Value = filter.Conditions[i].Value,
                        ExtensionData = filter.Conditions[i].ExtensionData
                    };
                    conditionArray[i] = condition;
                }
                resultFilter.Conditions = conditionArray;
            }
            if (filter.Orders != null)
            {
                var orderArray = new OrderBy[filter.Orders.Length];
                for (var i = 0; i < filter.Orders.Length; i++)
                {
                    var condition = new OrderBy
                    {
                        Order = filter.Orders[i].Order,
                        Target = filter.Orders[i].Target,
                        ExtensionData = filter.Orders[i].ExtensionData
                    };
                    orderArray[i] = condition;
                }
                resultFilter.Orders = orderArray;
            }
            return resultFilter;
        }

        /// <summary>
        /// Each session gets a fresh random id at construction, which the manager uses as its key.
        /// </summary>
        private readonly Guid _id = Guid.NewGuid();
        /// <summary>
        /// Start filter.
        /// </summary>
        public abstract void Start();

        /// <summary>
        /// Stops filter.
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// Get new updates on line filter
        /// </summary>
        /// <param name="maxCount">Maximum number of lines to retrieve</param>
        public abstract FetchUpdateData GetLines(int maxCount);

        /// <summary>
        /// Handle update
        /// </summary>
        public abstract void Update(object values);
    }
}
