/*
 * Polls each registered user context's configuration for per-system changes on a background thread
 * and passes any it finds to that configuration's OnRecorderInfoChange. Contexts are added,
 * removed and invalidated under _instanceLock, and the thread works on a snapshot of the list on
 * each pass. Each context keeps a schedule of next check times per system, rebuilt from the
 * configuration's failover intervals after InvalidateData. StartQuery launches the thread with its
 * own state, StopQuery signals and joins it, and an auto-reset event lets only one thread run the
 * loop at a time.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using VideoOS.Platform.SDK.Interface;
using VideoOS.Platform.SDK.Platform;

namespace VideoOS.Platform.SDK.Config
{
    internal class QueryConfigurationChanges : IQueryConfigurationChanges
    {
        private Thread _queryThread;
        /// <summary>
        /// Stays non-null from StartQuery until StopQuery, even if the thread has already ended on
        /// an exception, so until then StartQuery won't start another thread.
        /// </summary>
        private QueryThreadState _queryThreadState;
        private bool _userLoggedIn;

        public bool Enabled { get; set; } = true;
        public QueryConfigurationChanges()
        {
        }

        /// <summary>
        /// Copied into the thread state by StartQuery, so a change reaches only a thread started
        /// afterwards.
        /// </summary>
        public int ConfigurationRefreshIntervalInMs { get; set; }

        private readonly List<UserContextQueryInfo> _userContextQueryInfos = new List<UserContextQueryInfo>();
        private readonly object _instanceLock = new object();

        public void AddUserContext(UserContext userContext)
        {
            var userContextQueryInfo = new UserContextQueryInfo {UserContextToUpdate = userContext};
            lock (_instanceLock)
            {
                foreach (var ci in _userContextQueryInfos)
                {
                    // Duplicates are found by InstanceGuid, while RemoveUserContext and
                    // InvalidateData match by reference.
                    if (ci.UserContextToUpdate.InstanceGuid == userContext.InstanceGuid)
                    {
                        return;
                    }
                }
                _userContextQueryInfos.Add(userContextQueryInfo);
            }
        }

        public void RemoveUserContext(UserContext userContext)
        {
            lock (_instanceLock)
            {
                _userContextQueryInfos.RemoveAll(userContextQueryInfo => userContextQueryInfo.UserContextToUpdate == userContext);
            }
        }

        public void InvalidateData(UserContext userContext)
        {
            lock (_instanceLock)
            {
                foreach (var ci in _userContextQueryInfos)
                {
                    if (ci.UserContextToUpdate == userContext)
                    {
                        // With the flag cleared, the thread rebuilds this context's schedule from
                        // the failover intervals on its next pass.
                        ci.ProcessedByQueryThread = false;
                    }
                }
            }
        }

        public int UserContextCount
        {
            get
            {
                lock (_instanceLock)
                {
                    return _userContextQueryInfos.Count;
                }
            }
        }

        /// <summary>
        /// Starts signalled so the first thread proceeds at once; a thread started after StopQuery
        /// waits here until the previous one sets it again in its finally block.
        /// </summary>
        private readonly AutoResetEvent _exclusiveQueryAccess = new AutoResetEvent(true);

        private void QueryThread(object state)
        {
            try
            {
                var qts = (QueryThreadState)state;

                var refreshInvervalTs = TimeSpan.FromMilliseconds(qts.ConfigurationRefreshIntervalInMs);

                var changes = new List<IChange>();
                var removeList = new List<System.Guid>();
                var removeFromServers = new List<System.Guid>();
                // Holds systems whose query has succeeded at least once; it lasts as long as the
                // thread, is shared by all contexts, and keeps such a system from ever being
                // dropped from a schedule after a later failure.
                var noRemoveList = new List<System.Guid>();

                _exclusiveQueryAccess.WaitOne();
                while (true)
                {
                    if (!qts.IsLoggedIn)
                        return;

                    // Returns early when StopQuery sets the event, and the login check right after
                    // then ends the thread without another query.
                    qts.StopEvent.WaitOne(refreshInvervalTs);

                    if (!qts.IsLoggedIn)
                        return;

                    List<UserContextQueryInfo> currentUserContextQueryInfos;
                    lock (_instanceLock)
                    {
                        // Copying the list keeps contexts addable and removable during a pass
                        // without holding the lock across server calls.
                        currentUserContextQueryInfos = new List<UserContextQueryInfo>(_userContextQueryInfos);
                    }

                    foreach (var userContextQueryInfo in currentUserContextQueryInfos)
                    {
                        LoadFailoverIntervals(userContextQueryInfo, qts.ConfigurationRefreshIntervalInMs);

                        var currentTime = DateTime.UtcNow;

                        changes.Clear();
                        removeList.Clear();
                        removeFromServers.Clear();

                        var configuration = ((SDKConfiguration)userContextQueryInfo.UserContextToUpdate.Configuration);
                        // Results are only collected here and the schedule is changed after the
                        // loop, because a Dictionary can't be modified while it is enumerated.
                        foreach (var kp in userContextQueryInfo.NextCheck)
                        {
                            var systemId = kp.Key;
                            if (kp.Value <= currentTime)
                            {
                                try
                                {
                                    if (!qts.IsLoggedIn)
                                        return;

                                    if (configuration != null)
                                    {
                                        var lastModified = LastModified(systemId, configuration);
                                        var ch = configuration.QueryChanges(lastModified, systemId);

                                        if (ch == null)
                                        {
                                            // A system that has never answered is dropped; one
                                            // that has answered keeps its past due time and is due
                                            // again on the next pass.
                                            if (!noRemoveList.Contains(systemId))
                                                removeList.Add(systemId);
                                            continue; // got E_RECORDERNOTCONNECTED or similar
                                        }
                                        changes.AddRange(ch);
                                    }

                                    if (!noRemoveList.Contains(systemId))
                                        noRemoveList.Add(systemId);
                                }
                                catch (Exception ex)
                                {
                                    if (ex is System.ServiceModel.FaultException) // will come here if old server, where QueryChanges is not supported
                                    {
                                        if (!noRemoveList.Contains(systemId))
                                            removeList.Add(systemId);
                                        continue;
                                    }
                                }
                                // Reached after a successful query and after any exception other
                                // than FaultException, which is swallowed; both reschedule the
                                // system one refresh interval ahead.
                                removeFromServers.Add(systemId);
                            }
                        }

                        if (!qts.IsLoggedIn)
                            return;

                        if (changes.Count > 0)
                        {
                            configuration?.OnRecorderInfoChange(changes.ToArray());
                        }

                        currentTime = DateTime.UtcNow;
                        foreach (var recorderId in removeFromServers)
                        {
                            // The time is taken again after the queries, so slow server calls
                            // don't shorten the next interval.
                            UpdateNextCheckForUserContext(userContextQueryInfo, recorderId, currentTime.AddMilliseconds(qts.ConfigurationRefreshIntervalInMs));
                        }

                        if (removeList.Count > 0)
                        {
                            foreach (var s in removeList)
                            {
                                userContextQueryInfo.NextCheck.Remove(s);
                            }
                        }                        
                        // Finds the earliest next check; an empty schedule leaves MaxValue and the
                        // full interval. Only the value worked out for the last context in the
                        // snapshot sets the next wait.
                        var min = DateTime.MaxValue;
                        foreach (var dateTime in userContextQueryInfo.NextCheck.Values)
                        {
                            if (dateTime < min) min = dateTime;
                        }

                        var now = DateTime.UtcNow;
                        // When every system is due in the future, the wait is still the full
                        // refresh interval, not the time until the earliest check.
                        if (now < min)
                        {
                            refreshInvervalTs = TimeSpan.FromMilliseconds(qts.ConfigurationRefreshIntervalInMs);
                        }
                        else
                        {
                            // A past due time gives a negative diff plus one second: 400 ms
                            // overdue waits 600 ms, while 3 s overdue gives -2 s and falls back to
                            // the refresh interval.
                            var diff = min.Subtract(now);
                            diff = diff.Add(TimeSpan.FromSeconds(1));
                            if (diff.Ticks < 0) //Big diff has wrapped to become negative
                                refreshInvervalTs = TimeSpan.FromMilliseconds(qts.ConfigurationRefreshIntervalInMs);
                            else if (diff.Ticks / TimeSpan.TicksPerMillisecond > int.MaxValue) //Big diff in milliseconds greater than int.Max -> TimeSpan.FromMilliseconds(..) throws an exception
                                refreshInvervalTs = TimeSpan.FromMilliseconds(qts.ConfigurationRefreshIntervalInMs);
                            else
                                refreshInvervalTs = diff;
                        }
                    } // Each UserContext
                }
            }
            catch (ThreadAbortException)
            {
                return;
            }
            catch (Exception e)
            {
                // Any other exception ends the thread after it is logged; nothing here restarts
                // it.
                EnvironmentManager.Instance.Log(GetType().FullName, true, "QueryThread", "Unhandled exception in query thread - shutting down thread: {0}", e);
            }
            finally
            {
                // Releasing on every exit lets the next thread from StartQuery get past its
                // WaitOne.
                _exclusiveQueryAccess.Set();
            }
        }

        private static void UpdateNextCheckForUserContext(UserContextQueryInfo userContextQueryInfo, Guid systemId, DateTime nextCheckTime)
        {
            // Only existing entries are updated, so a system dropped this pass or missing from the
            // failover intervals never comes back this way.
            if (userContextQueryInfo.NextCheck.ContainsKey(systemId))
            {
                userContextQueryInfo.NextCheck[systemId] = nextCheckTime;
            }
        }
        private static void LoadFailoverIntervals(UserContextQueryInfo userContextQueryInfo, int configurationRefreshIntervalInMs)
        {
            if (userContextQueryInfo.ProcessedByQueryThread)
                return;
            userContextQueryInfo.NextCheck.Clear();
            var configuration = ((SDKConfiguration)userContextQueryInfo.UserContextToUpdate.Configuration);
            if (configuration != null)
            {
                var failoverIntervals = configuration.GetFailoverCheckIntervals(new TimeSpan(0, 0, 0, 0, configurationRefreshIntervalInMs));
                var currentTime = DateTime.UtcNow;
                foreach (var item in failoverIntervals)
                {
                    // A zero interval falls back to the refresh interval: with 5000 ms, a system
                    // with interval 0 is next checked in 5 s and one with 30 s in 30 s.
                    DateTime next = item.Value.Ticks == 0 ? currentTime.Add(TimeSpan.FromMilliseconds(configurationRefreshIntervalInMs)) : currentTime.Add(item.Value);
                    userContextQueryInfo.NextCheck[item.Key] = next;
                }
            }
            // Set even when the configuration is null, which leaves an empty schedule until the
            // context is invalidated.
            userContextQueryInfo.ProcessedByQueryThread = true;
        }

        /// <summary>
        /// Each thread gets its own instance, so a thread that StopQuery signalled keeps seeing its
        /// own IsLoggedIn as false after a new thread starts with a fresh one.
        /// </summary>
        private class QueryThreadState
        {
            public int ConfigurationRefreshIntervalInMs = 5000;
            /// <summary>
            /// Volatile because StopQuery writes it from another thread while the loop reads it.
            /// </summary>
            public volatile bool IsLoggedIn = true;
            public readonly AutoResetEvent StopEvent = new AutoResetEvent(false);
        }

        private class UserContextQueryInfo
        {
            public UserContext UserContextToUpdate;
            public bool ProcessedByQueryThread; // flag for accessing UserContextToUpdate:.NextCheck
            public readonly Dictionary<Guid, DateTime> NextCheck = new Dictionary<Guid, DateTime>(); // systemId - next expected Failover check
        }

        /// <summary>
        /// Passing true records a login first; a thread starts only when the query is enabled, the
        /// user is logged in and no thread state exists, and the return value says whether one
        /// started.
        /// </summary>
        public bool StartQuery(bool updateLoginState)
        {
            if (updateLoginState)
                _userLoggedIn = true;
            if (Enabled && _userLoggedIn && _queryThreadState == null)
            {
                _queryThreadState = new QueryThreadState
                {
                    ConfigurationRefreshIntervalInMs = ConfigurationRefreshIntervalInMs
                };
                _queryThread = new Thread(QueryThread)
                {
                    Name = "QueryConfigurationChanges thread",
                    IsBackground = true
                };
                _queryThread.Start(_queryThreadState);
                return true;
            }
            return false;
        }
        
        public void StopQuery(bool updateLoginState)
        {
            if (updateLoginState)
                _userLoggedIn = false;
            if (_queryThreadState != null)
            {
                _queryThreadState.IsLoggedIn = false;
                _queryThreadState.StopEvent.Set();
                _queryThreadState = null;
                // Waits at most 10 s; if the thread is still inside a server call, a thread from a
                // later StartQuery blocks on the auto-reset event until it exits.
                if (_queryThread != null)
                    _queryThread.Join(TimeSpan.FromSeconds(10));
            }
        }

        private static DateTime LastModified(Guid systemId, SDKConfiguration configuration)
        {
            var lastModified = configuration.GetLastHardwareUpdate(systemId);
            var recorders = configuration.GetRecorders(systemId);
            if (recorders!=null)
                foreach (var recorder in recorders)
                {
                    if (recorder.LastModified > lastModified)
                        lastModified = recorder.LastModified;
                    foreach (var hardware in recorder.Hardware.Values)
                    {
                        if (hardware.LastModified > lastModified)
                            lastModified = hardware.LastModified;
                    }
                }
            if (lastModified == DateTime.MinValue)
                lastModified = DateTime.UtcNow;
            return lastModified;
        }
    }
}
