/*
 * Keeps per-client state sessions that long-poll for system monitor states, plus a static cache
 * keyed by data collector id of the sources whose states were handed out. A client starts a
 * session, subscribes to server or camera states (receiving current states back and filling the
 * cache), then polls GetStates. Incoming state changes are pushed into every session through
 * AddStateToSessions, which also records collector status in the cache. Start must run before any
 * session starts because it creates both timers: one drops sessions idle past ten minutes, the
 * other pings each cached collector host and pushes Normal or Undefined status states.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;
using VideoOS.WebService.Common.DataCollectorService;
using idp = VideoOS.Common.Integration.Configuration;
using Timer = System.Timers.Timer;
using CounterStateChangeData = VideoOS.WebService.Common.DataCollectorService.CounterStateChangeData;

namespace VideoOS.Management.Server
{
    // SystemMonitorStateManager is the central owner of all systemmonitor state kept
    // throughout the life of the Management Server.  
    // It is also part of the chain of events sent from SystemMonitorManager on to any
    // listening sessions. Note that the events come from individual management servers,
    // and there is only one SystemMonitorStateManager owning the streaming of events to 
    // the client.

    public sealed class SystemMonitorStateManager : IDisposable
    {
        /// <summary>
        /// Next id handed out by GetNewSessionId; it starts at 1 and resets to 1 on wrap, so 0 is
        /// never issued.
        /// </summary>
        private int _nextSessionId = 1;
        /// <summary>
        /// Each session stores its owner's SID, and every public call compares it so one user
        /// cannot drive another user's session id.
        /// </summary>
        private readonly ConcurrentDictionary<int, StateSession> _sessions = new ConcurrentDictionary<int, StateSession>();
        /// <summary>
        /// Ping timer created in Start; StartStateSession enables it and CleanSessions disables it
        /// once no sessions are left.
        /// </summary>
        private Timer _timer;
        /// <summary>
        /// Calls CleanSessions every SessionCleanMinutes on a thread-pool thread.
        /// </summary>
        private System.Threading.Timer _sessionCleanTimer;

        private const int SessionCleanMinutes = 1;
        private const int SessionTimeoutMinutes = 10;

        /// <summary>
        /// Ten minutes in ticks; Start converts it to 600,000 milliseconds for the ping timer
        /// interval.
        /// </summary>
        private const long PingInterval = TimeSpan.TicksPerMinute * 10;

        /// <summary>
        /// Event type given to collector status states, both the ping results and the cached
        /// entries appended in GetCurrentServerStates; UpdateCache stores State only for this type.
        /// </summary>
        private const int DataCollectorStatusEventType = 9;

        /// <summary>
        /// Static, so shared by every instance: per data collector id it holds the sources (item id
        /// to parent type) sent to clients, the last known status, the host name and the sessions
        /// that received that status.
        /// </summary>
        private static ConcurrentDictionary<int, StateCacheHelper> _statesCacheHelper = new ConcurrentDictionary<int, StateCacheHelper>();

        /// <summary>
        /// Stamped when a ping run ends; a run that starts within one second of it returns at once.
        /// </summary>
        private static DateTime _lastEndedPingSync = DateTime.MinValue;
        /// <summary>
        /// Admits one ping run at a time, since overlapping timer events may call PingServersAsync
        /// concurrently.
        /// </summary>
        private static SemaphoreSlim _syncLock = new SemaphoreSlim(1, 1);

        private void CleanSessions(object state)
        {
            // A session counts as expired when IsAlive fails for SessionTimeoutMinutes (10
            // minutes); enumerating the ConcurrentDictionary while removing entries from it does
            // not throw.
            foreach (var session in _sessions.Where(s => !s.Value.IsAlive(TimeSpan.FromMinutes(SessionTimeoutMinutes))))
            {
                // Only items that no other session subscribes to are removed from the cache, so a
                // source watched by two sessions stays cached when one of them expires.
                RemoveFromStatesCache(session.Value.Subscribtions.SelectMany(i => i.Value).Where(g => !_sessions.Any(s => s.Key != session.Key && s.Value.Subscribtions.Any(i => i.Value.Contains(g)))).ToList());
                _sessions.TryRemove(session.Key, out StateSession removedSession);
                removedSession.Dispose();
            }

            // With no sessions left the cache is replaced by an empty one and pinging stops until
            // StartStateSession enables the timer again.
            if (_sessions.Count == 0)
            {
                _statesCacheHelper = new ConcurrentDictionary<int, StateCacheHelper>();
                _timer.Enabled = false;
            }
        }

        /// <summary>
        /// Start must have run first, because _timer is only created there; the new session is
        /// bound to the caller's SID.
        /// </summary>
        internal int StartStateSession(GeminiRequestContext requestContext)
        {
            var id = GetNewSessionId();
            _sessions[id] = new StateSession(requestContext.AuthenticatedUserSid);
            _timer.Enabled = true;
            return id;
        }

        /// <summary>
        /// Unknown ids and ids owned by another user are ignored without error.
        /// </summary>
        internal void StopStateSession(IGeminiRequestContext requestContext, int sessionId)
        {
            if (!_sessions.TryGetValue(sessionId, out StateSession session)) return;
            if (session.User != requestContext.AuthenticatedUserSid) return;

            // Cache cleanup runs before the session is removed; the other sessions are told apart
            // by key, so this session's own subscriptions do not keep items cached.
            RemoveFromStatesCache(_sessions[sessionId].Subscribtions.SelectMany(i => i.Value).Where(g => !_sessions.Any(s => s.Key != sessionId && s.Value.Subscribtions.Any(i => i.Value.Contains(g)))).ToList());

            _sessions.TryRemove(sessionId, out session);
            session.Dispose();
        }

        /// <summary>
        /// Returns null for an unknown or foreign session; otherwise records the subscription and
        /// returns the current states, which also adds their sources to the cache.
        /// </summary>
        internal CurrentState[] SubscribeServerStates(IGeminiRequestContext requestContext, int sessionId, int[] eventTypes, Guid[] itemGuids)
        {
            if (!_sessions.TryGetValue(sessionId, out StateSession session)) return null;
            if (session.User != requestContext.AuthenticatedUserSid) return null;
            session.SubscribeServerStates(requestContext, eventTypes, itemGuids);
            return GetCurrentServerStates(requestContext, eventTypes, itemGuids);
        }

        /// <summary>
        /// Same flow as SubscribeServerStates, but for camera sources.
        /// </summary>
        internal CurrentState[] SubscribeCameraStates(IGeminiRequestContext requestContext, int sessionId, int[] eventTypes, Guid[] itemGuids)
        {
            if (!_sessions.TryGetValue(sessionId, out StateSession session)) return null;
            if (session.User != requestContext.AuthenticatedUserSid) return null;
            session.SubscribeCameraStates(requestContext, eventTypes, itemGuids);
            return GetCurrentCameraStates(requestContext, eventTypes, itemGuids);
        }

        /// <summary>
        /// Cache removal runs before the session's subscriptions change, and it filters only by
        /// other sessions' subscriptions.
        /// </summary>
        internal void UnsubscribeStates(IGeminiRequestContext requestContext, int sessionId, int[] eventTypes, Guid[] itemGuids)
        {
            if (!_sessions.TryGetValue(sessionId, out StateSession session)) return;
            if (session.User != requestContext.AuthenticatedUserSid) return;
            // The cache entries are removed only for items that no other session still watches.
            RemoveFromStatesCache(itemGuids.Where(g => !_sessions.Any(s => s.Key != sessionId && s.Value.Subscribtions.Any(i => i.Value.Contains(g)))).ToList());
            session.UnsubscribeStates(eventTypes, itemGuids);
        }

        /// <summary>
        /// Long-poll: waits up to timeout through the session's GetStates and returns null for an
        /// unknown or foreign session.
        /// </summary>
        internal async Task<CurrentState[]> GetStates(IGeminiRequestContext requestContext, int sessionId, int timeout)
        {
            if (!_sessions.TryGetValue(sessionId, out StateSession session) || !session.User.Equals(requestContext.AuthenticatedUserSid))
                return null;
            return (await session.GetStates(timeout)).ToArray();
        }

        /// <summary>
        /// Reads stored server states for the requested sources, then appends status states for
        /// every cached source; an AllServers grouping in itemGuids widens the lookup to all rule
        /// service types.
        /// </summary>
        internal static CurrentState[] GetCurrentServerStates(IGeminiRequestContext requestContext, int[] eventTypes, Guid[] itemGuids)
        {
            // Get worker nodes
            var nodes = SystemMonitorManager.GetServerSourcesByIds(requestContext,
                itemGuids.Contains(idp.ServerGroupings.AllServers) ? VideoOS.Common.Integration.PerformanceRuleServiceTypes.RuleServiceTypes : itemGuids).ToList();

            SystemMonitorStateSourceComponent.StateData[] states;
            using (var component = requestContext.CreateComponent<SystemMonitorStateSourceComponent>())
            {
                // One query covers every distinct data collector id among the nodes.
                states = component.QuerySystemMonitorServerStates(nodes.Select(s => s.DataCollectorId).Distinct().ToArray(), eventTypes);
            }

            var result = new List<CurrentState>();
            foreach (var node in nodes)
            {
                var nodeIds = node.SourceId;
                var dataCollectorId = node.DataCollectorId;
                var recordingServerNodeId = node.ServerType;

                // A state matches a node when it comes from the node's collector and its instance
                // id is empty or equals the node's server type or source id; a state with an empty
                // instance id from collector 7 is therefore reported for every node on collector
                // 7.
                foreach (var state in states.Where(s => s.DataCollectorId.Equals(dataCollectorId) && (s.InstanceId == Guid.Empty || s.InstanceId.Equals(new Guid(recordingServerNodeId))
                    || s.InstanceId.Equals(new Guid(nodeIds)))))
                {
                    var time = DateTime.UtcNow;
                    // The node's ServerType string is parsed as a guid and reported as the state's
                    // parent type.
                    var componentType = Guid.Parse(recordingServerNodeId);

                    // Recording-server-only event types are dropped unless the node is a recording
                    // or failover service.
                    if (PerformanceStateRuleConfigType.RecordingServerOnly.Contains(state.EventType) &&
                        (!componentType.Equals(VideoOS.Common.Services.ServiceTypes.ServiceType_RecordingService) && !componentType.Equals(VideoOS.Common.Services.ServiceTypes.ServiceType_FailoverService)))
                    {
                        continue;
                    }

                    // GPU event types are dropped unless the node is a recording, failover or
                    // mobile service.
                    if (PerformanceStateRuleConfigType.GPUEvents.Contains(state.EventType) &&
                        (!componentType.Equals(VideoOS.Common.Services.ServiceTypes.ServiceType_RecordingService) && !componentType.Equals(VideoOS.Common.Services.ServiceTypes.ServiceType_FailoverService) &&
                        !componentType.Equals(VideoOS.Common.Services.ServiceTypes.ServiceType_MobileService)))
                    {
                        continue;
                    }

                    result.Add(new CurrentState(Guid.Parse(nodeIds), componentType, state.EventType, state.State, state.TriggerValue, time, node.DataCollectorId));
                    // Each reported node is cached under its collector so later pings can report
                    // its status.
                    AddToCache(new Guid(nodeIds), node.DataCollectorId, componentType);
                }
            }

            // Add dummy states for unavailable recording servers
            foreach (var statesToBeUpdated in _statesCacheHelper)
                foreach (var source in statesToBeUpdated.Value.Sources)
                {
                    var time = DateTime.UtcNow;
                    // State and trigger value both come from the cached enum, so trigger value is
                    // the enum cast to int; these entries cover every cached collector, not only
                    // the requested ones.
                    result.Add(new CurrentState(source.Key, source.Value, DataCollectorStatusEventType, statesToBeUpdated.Value.State, (int)statesToBeUpdated.Value.State, time, statesToBeUpdated.Key));
                }
            return result.ToArray();
        }

        internal static CurrentState[] GetCurrentCameraStates(IGeminiRequestContext requestContext, int[] eventTypes, Guid[] itemGuids)
        {
            // The source keys are strings parsed into guids for the state query below.
            var ruleCameraSources = SystemMonitorManager.GetCameraSourcesByIds(requestContext, itemGuids);

            SystemMonitorStateSourceComponent.StateData[] states;

            using (var component = requestContext.CreateComponent<SystemMonitorStateSourceComponent>())
            {
                states = component.QuerySystemMonitorCameraStates(eventTypes, ruleCameraSources.Select(s => Guid.Parse(s.Key)).ToArray());
            }

            var result = new List<CurrentState>();
            // One timestamp is shared by all results of this call.
            var time = DateTime.UtcNow;

            foreach (var state in states)
            {
                result.Add(new CurrentState(
                    state.InstanceId,
                    idp.CameraGroupings.SingleCamera,
                    state.EventType,
                    state.State,
                    state.TriggerValue,
                    time,
                    state.DataCollectorId));

                // Cameras are cached with the SingleCamera grouping as type, so ping status states
                // for them carry that parent.
                AddToCache(state.InstanceId, state.DataCollectorId, idp.CameraGroupings.SingleCamera);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Converts one counter change into CurrentState values and fans them out to all sessions.
        /// </summary>
        internal void AddStateToSessions(IGeminiRequestContext requestContext, CounterStateChangeData changeData, List<SystemMonitorManager.EventSource> sources, SystemMonitorManager.RuleEventType type)
        {
            var state = CurrentStateFromCounterStateChangeData(changeData, sources, type);
            AddStateToSessions(requestContext, state);
        }

        /// <summary>
        /// For each session and state, camera states (parent SingleCamera) are delivered only when
        /// their collector is among the active recorders, and all others go as server states;
        /// UpdateCache runs once per session per state, so with no sessions nothing is recorded.
        /// </summary>
        internal void AddStateToSessions(IGeminiRequestContext requestContext, IEnumerable<CurrentState> state)
        {
            foreach (var session in _sessions)
            {
                foreach (var childState in state)
                {
                    if (childState.ParentId == idp.CameraGroupings.SingleCamera)
                    {
                        if (SystemMonitorManager.GetActiveRecorders(requestContext).Contains(childState.DataCollectorId))
                        {
                            session.Value.AddCameraState(requestContext, childState);
                        }
                    }
                    else
                    {
                        session.Value.AddServerState(requestContext, childState);
                    }
                    UpdateCache(childState);
                }
            }
        }

        private int GetNewSessionId()
        {
            // Wraps before overflow, so after about 2^31 sessions an id may be reused. The counter
            // is synchronised on the sessions dictionary.
            lock (_sessions)
            {
                if (_nextSessionId == Int32.MaxValue) _nextSessionId = 1;
                return _nextSessionId++;
            }
        }

        private static IEnumerable<CurrentState> CurrentStateFromCounterStateChangeData(CounterStateChangeData data, List<SystemMonitorManager.EventSource> sources, SystemMonitorManager.RuleEventType type)
        {
            var result = new List<CurrentState>();
            var updateTime = DateTime.UtcNow;
            switch (type.EventType)
            {
                // For these event types every source gets a state with the SingleCamera parent and
                // the source's own collector id.
                case 3:
                case 4:
                case 5:
                case 10:
                    // Creates one event for each agent
                    foreach (var serverId in sources)
                        result.Add(new CurrentState(
                            Guid.Parse(serverId.SourceId),
                            idp.CameraGroupings.SingleCamera,
                            type.EventType,
                            (WebService.Common.DataCollectorService.CounterState)data.State,
                            data.TriggerValue,
                            updateTime,
                            serverId.DataCollectorId));
                    return result;

                // Other event types use each source's ServerType as parent and the collector id
                // from the change data; null sources give an empty result.
                default:
                    // Creates one event for each server queried and the server source of the state change
                    if (sources != null)
                    {
                        IEnumerable<CurrentState> states = sources.Select(
                            eventSource => new CurrentState(
                                Guid.Parse(eventSource.SourceId),
                                Guid.Parse(eventSource.ServerType),
                                type.EventType,
                                (WebService.Common.DataCollectorService.CounterState)data.State,
                                data.TriggerValue,
                                updateTime,
                                data.DataCollectorId));
                        result.AddRange(states);
                    }
                    return result;
            }
        }

        /// <summary>
        /// Gets or creates the collector's entry, adds the source only if absent so the first type
        /// stays, and stores the entry back; calling AddToCache(a, 7, t) twice leaves one entry for
        /// 7 holding a→t.
        /// </summary>
        private static void AddToCache(Guid sourceId, int dataCollectorId, Guid type)
        {
            if (!_statesCacheHelper.TryGetValue(dataCollectorId, out StateCacheHelper stateHelper))
            {
                stateHelper = new StateCacheHelper();
            }

            if (!stateHelper.Sources.ContainsKey(sourceId))
            {
                stateHelper.Sources.TryAdd(sourceId, type);
            }

            _statesCacheHelper[dataCollectorId] = stateHelper;
        }

        /// <summary>
        /// Removes the given sources from every collector entry, then drops the entries left empty;
        /// keys are collected first and removed after the walk.
        /// </summary>
        private static void RemoveFromStatesCache(List<Guid> obsoleteSources)
        {
            var obsoleteStateCacheItems = new List<int>();

            foreach (var statesEntry in _statesCacheHelper)
            {
                foreach (var obsoleteSource in obsoleteSources)
                {
                    statesEntry.Value.Sources.TryRemove(obsoleteSource, out Guid _);
                }

                if (statesEntry.Value.Sources.Count == 0)
                {
                    obsoleteStateCacheItems.Add(statesEntry.Key);
                }
            }

            foreach (var key in obsoleteStateCacheItems)
            {
                _statesCacheHelper.TryRemove(key, out StateCacheHelper _);
            }
        }

        /// <summary>
        /// Finds the first entry holding state.Id; only status-type states overwrite its State, and
        /// the search stops at that entry even if others hold the same id.
        /// </summary>
        private static void UpdateCache(CurrentState state)
        {
            foreach (var stateCacheEntry in _statesCacheHelper)
                if (stateCacheEntry.Value.Sources.ContainsKey(state.Id))
                {
                    if (state.StateType == DataCollectorStatusEventType)
                    {
                        stateCacheEntry.Value.State = state.State;
                    }
                    break;
                }
        }

        /// <summary>
        /// Cleans obsolete collector servers, then creates the timers; a System.Timers.Timer built
        /// with only an interval starts disabled, and the clean timer first fires after one minute.
        /// </summary>
        public void Start()
        {
            TryCleanupObsoleteDataCollectorServers();

            _sessionCleanTimer = new System.Threading.Timer(CleanSessions, null, TimeSpan.FromMinutes(SessionCleanMinutes), TimeSpan.FromMinutes(SessionCleanMinutes));
            _timer = new Timer(new TimeSpan(PingInterval).TotalMilliseconds);
            // Elapsed runs on the thread pool; PingServersAsync is async void, so its exceptions
            // are not observed here.
            _timer.Elapsed += (sender, args) => PingServersAsync();
        }


        public void Stop()
        {
            // Stop and Dispose do the same work; both assume Start has created the timers.
            _sessionCleanTimer.Dispose();
            _timer.Dispose();

            foreach (var session in _sessions)
            {
                session.Value.Dispose();
            }

            // The cache is static, so clearing it also empties it for any other instance.
            _statesCacheHelper.Clear();
            _sessions.Clear();
        }

        private async void PingServersAsync()
        {
            try
            {
                await _syncLock.WaitAsync();
                //make sure ping is ended, and some new ping with delay has not started
                if ((DateTime.Now - _lastEndedPingSync) < TimeSpan.FromSeconds(1))
                {
                    return;
                }

                // One liveness task per distinct host name, so collectors sharing a host are
                // pinged once.
                Dictionary<string, Task<bool>> tasks = new Dictionary<string, Task<bool>>();
                using (var systemRequestContext = GeminiApplicationCore.RuntimeServiceHost.CreateSystemContext())
                {
                    foreach (var stateCacheHelper in _statesCacheHelper)
                    {
                        // The host name is looked up once and then kept in the entry; entries with
                        // no matching host are skipped on this run.
                        if (stateCacheHelper.Value.HostName == null)
                        {
                            var hosts = DataCollectorHost.GetDataCollectorHosts(systemRequestContext, stateCacheHelper.Key);
                            var host = hosts.FirstOrDefault(h => h.DataCollectorId == stateCacheHelper.Key);
                            if (host == null)
                            {
                                continue;
                            }
                            stateCacheHelper.Value.HostName = host.HostName;
                        }

                        if (!tasks.ContainsKey(stateCacheHelper.Value.HostName))
                        {
                            tasks.Add(stateCacheHelper.Value.HostName, LiveDataCollector.IsDataCollectorAlive(systemRequestContext, stateCacheHelper.Value.HostName));
                        }
                    }
                }

                // Nothing is cached or no host resolved, so there is nothing to ping.
                if (tasks.Count == 0)
                {
                    return;
                }

                Task<bool> task;
                do
                {
                    // Results are handled in completion order; the finished task is matched back
                    // to its host by Id and removed, so the loop ends after every host is handled.
                    task = await System.Threading.Tasks.Task.WhenAny(tasks.Select(i => i.Value));
                    var hostName = tasks.FirstOrDefault(i => i.Value.Id == task.Id).Key;
                    tasks.Remove(hostName);

                    // Every cached collector with this host name is updated from the shared result.
                    foreach (var foundState in _statesCacheHelper.Where(h => h.Value.HostName != null && h.Value.HostName.Equals(hostName, StringComparison.OrdinalIgnoreCase)).ToList())
                    if (foundState.Value != null &&
                        (!AllSessionsUpdated(foundState.Value.SessionsUpdated) ||
                        (task.Result && foundState.Value.State != WebService.Common.DataCollectorService.CounterState.Normal) ||
                        (!task.Result && foundState.Value.State != WebService.Common.DataCollectorService.CounterState.Undefined)))
                    {
                        // Every current session is marked as updated before pushing, so an
                        // unchanged status is not pushed on the next run; with host alive, State
                        // Normal and all sessions marked, nothing is sent, but a newly started
                        // session makes it send again.
                        foundState.Value.SessionsUpdated = new HashSet<int>(_sessions.Keys);
                        using (var systemRequestContext = GeminiApplicationCore.RuntimeServiceHost.CreateSystemContext())
                        {
                            // The push goes through AddStateToSessions, whose UpdateCache sets the
                            // entry's State to Normal or Undefined.
                            AddServerOnlineSessionStates(systemRequestContext, task.Result, foundState.Value.Sources, foundState.Key);
                        }
                    }
                } while (tasks.Count > 0);
            }
            finally
            {
                // Stamped in finally so every exit, early returns included, counts as an ended run
                // before the lock is released.
                _lastEndedPingSync = DateTime.Now;
                _syncLock.Release();
            }
        }

        /// <summary>
        /// True when every current session id is in the set, and also when there are no sessions.
        /// </summary>
        private bool AllSessionsUpdated(HashSet<int> sessionsUpdated)
        {
            foreach (var key in _sessions.Keys)
            {
                if (!sessionsUpdated.Contains(key))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds one status state per cached source: Normal when the host answered, Undefined
        /// otherwise, with the trigger value being the enum cast to int.
        /// </summary>
        private void AddServerOnlineSessionStates(GeminiRequestContext systemRequestContext, bool result, ConcurrentDictionary<Guid, Guid> sources, int dataCollectorId)
        {
            var states = new List<CurrentState>();
            foreach (var source in sources)
            {
                var time = DateTime.UtcNow;
                var state = result ? WebService.Common.DataCollectorService.CounterState.Normal : WebService.Common.DataCollectorService.CounterState.Undefined;
                var updatedState = new CurrentState(source.Key, source.Value, DataCollectorStatusEventType, state, (int)state, time, dataCollectorId);
                states.Add(updatedState);
            }
            AddStateToSessions(systemRequestContext, states);
        }

        /// <summary>
        /// Database failures are caught so that Start still goes on to create the timers.
        /// </summary>
        private static void TryCleanupObsoleteDataCollectorServers()
        {
            try
            {
                using (var systemRequestContext = GeminiApplicationCore.RuntimeServiceHost.CreateSystemContext())
                using (var component = systemRequestContext.CreateComponent<DataCollectionComponent>())
                    component.CleanupObsoleteDataCollectorServers();
            }
            catch (DatabaseException) { }
        }

        #region IDisposable Members

        public void Dispose()
        {
            _sessionCleanTimer.Dispose();
            _timer.Dispose();

            foreach (var session in _sessions)
            {
                session.Value.Dispose();
            }

            _statesCacheHelper.Clear();
            _sessions.Clear();
        }

        /// <summary>
        /// Cache entry for one data collector, shared by the ping run and the session calls.
        /// </summary>
        private class StateCacheHelper
        {
            public ConcurrentDictionary<Guid, Guid> Sources { get; set; }
            public WebService.Common.DataCollectorService.CounterState State { get; set; }
            public string HostName { get; set; }
            /// <summary>
            /// Sessions that has received current state
            /// </summary>
            public HashSet<int> SessionsUpdated { get; set; }


            /// <summary>
            /// Starting at Normal means a first ping that finds the host alive sends a state only
            /// because SessionsUpdated starts empty and so misses the current sessions.
            /// </summary>
            public StateCacheHelper()
            {
                Sources = new ConcurrentDictionary<Guid, Guid>();
                State = WebService.Common.DataCollectorService.CounterState.Normal;
                SessionsUpdated = new HashSet<int>();
            }
        }

        #endregion IDisposable Members
    }
}
