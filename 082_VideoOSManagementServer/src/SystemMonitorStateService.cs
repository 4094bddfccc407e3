/*
 * Keeps client monitoring sessions, answers their subscriptions with current server and camera
 * states, and fans later state changes out to every session. Querying current states adds entries
 * to a static cache keyed by data collector id, and unsubscribing or removing a session prunes
 * them. StartService must run first, since it creates both timers; starting a session enables the
 * ping timer, whose ticks run PingServersAsync against cache entries not refreshed in the last
 * minute. A probe result that differs from an entry's cached state is pushed to sessions as state
 * type 9 OK or Error. Every minute CleanSessions drops idle sessions, and once none remain it
 * empties the cache and stops pinging.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Services;
using VideoOS.Management.Common;
using VideoOS.Management.Server.GeminiServices;
using VideoOS.Management.Server.GetConfiguration;
using VideoOS.Server.Webservice.gemini;


namespace VideoOS.Management.Server
{
    /// <summary>
    /// System monitor gemini service provider
    /// </summary>
    public sealed class SystemMonitorStateService : IGeminiServerService, IDisposable
    {
        private const int SessionCleanMinutes = 1;
        private const int SessionTimeoutMinutes = 2;
        /// <summary>
        /// One minute in ticks. It sets the ping timer period and is also the minimum age of an
        /// entry's PingDate before that entry is probed again.
        /// </summary>
        private const long PingInterval = TimeSpan.TicksPerMinute;

        /// <summary>
        /// Holds the next id to hand out and is changed only through Interlocked.CompareExchange in
        /// GetNewSessionId.
        /// </summary>
        private int _nextSessionId;
        private readonly ConcurrentDictionary<int, StateSession> _sessions;
        private System.Threading.Timer _sessionCleanTimer;
        private System.Timers.Timer _timer;
        /// <summary>
        /// Static, so every instance shares it. It maps a data collector id to what is known about
        /// that collector's sources, and CleanSessions replaces it with a new empty dictionary when
        /// the last session goes away.
        /// </summary>
        private static ConcurrentDictionary<int, StateCacheHelper> _statesCacheHelper = new ConcurrentDictionary<int, StateCacheHelper>();
        /// <summary>
        /// A single slot, so a timer tick that arrives while an earlier PingServersAsync is still
        /// running waits instead of probing in parallel.
        /// </summary>
        private static SemaphoreSlim _syncLock = new SemaphoreSlim(1);

        /// <summary>
        /// Per data collector. Sources maps a source id to its server type or camera grouping,
        /// PingDate is the last refresh or probe time, and State is the last type 9 state
        /// delivered. HostName and AlternativeRecordingServerId are resolved on first need and
        /// reused.
        /// </summary>
        private class StateCacheHelper
        {
            public ConcurrentDictionary<Guid, Guid> Sources { get; set; }
            public DateTime PingDate { get; set; }
            public CounterState State { get; set; }
            public string HostName { get; set; }
            public Guid AlternativeRecordingServerId { get; set; }

            public StateCacheHelper()
            {
                Sources = new ConcurrentDictionary<Guid, Guid>();
                // Starting at OK means a first probe that succeeds pushes nothing and only a
                // failure is reported.
                State = CounterState.OK;
                AlternativeRecordingServerId = Guid.Empty;
            }
        }

        /// <summary>
        /// Create SystemMonitorStateService
        /// </summary>
        public SystemMonitorStateService()
        {
            _nextSessionId = 1;
            _sessions = new ConcurrentDictionary<int, StateSession>();
        }

        private void CleanSessions(object state)
        {
            // Runs on a thread pool timer thread. A session counts as idle when IsAlive rejects it
            // for the two-minute timeout.
            foreach (var session in _sessions.Where(s => !s.Value.IsAlive(TimeSpan.FromMinutes(SessionTimeoutMinutes))))
            {
                // Every item the expiring session subscribed to is removed from the cache before
                // the session itself is removed and disposed.
                RemoveFromStatesCache(session.Value.Subscribtions.SelectMany(i => i.Value).ToList());

                _sessions.TryRemove(session.Key, out var removedSession);
                removedSession.Dispose();
            }

            if (_sessions.Count != 0)
                return;

            // Dropping the whole cache and disabling the timer is the only point where pinging
            // stops on its own.
            _statesCacheHelper = new ConcurrentDictionary<int, StateCacheHelper>();
            _timer.Enabled = false;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Object is referenced in dictionary")]
        internal int StartStateSession(GeminiRequestContext requestContext)
        {
            var newSessionId = GetNewSessionId();
            _sessions[newSessionId] = new StateSession(requestContext.AuthenticatedUserSid);
            // Each new session re-enables pinging, including after CleanSessions turned it off.
            _timer.Enabled = true;
            return newSessionId;
        }

        internal void StopStateSession(GeminiRequestContext requestContext, int sessionId)
        {
            // An unknown id or a caller other than the session's owner is ignored silently, so
            // only the owning user can end a session.
            if (!_sessions.TryGetValue(sessionId, out var session))
                return;
            if (session.User != requestContext.AuthenticatedUserSid)
                return;

            RemoveFromStatesCache(_sessions[sessionId].Subscribtions.SelectMany(i => i.Value).ToList());

            _sessions.TryRemove(sessionId, out _);
            session.Dispose();
        }

        /// <summary>
        /// Returns null for an unknown session or a different user. Otherwise it records the
        /// subscription and returns the current states, which also adds the returned sources to the
        /// ping cache.
        /// </summary>
        internal CurrentState[] SubscribeServerStates(GeminiRequestContext requestContext, int sessionId, int[] eventTypes, Guid[] itemGuids)
        {
            if (!_sessions.TryGetValue(sessionId, out var session))
                return null;

            if (session.User != requestContext.AuthenticatedUserSid)
                return null;

            session.SubscribeServerStates(requestContext, eventTypes, itemGuids);
            return GetCurrentServerStates(requestContext, eventTypes, itemGuids);
        }

        internal CurrentState[] SubscribeCameraStates(GeminiRequestContext requestContext, int sessionId, int[] eventTypes, Guid[] itemGuids)
        {
            if (!_sessions.TryGetValue(sessionId, out var session))
                return null;

            if (session.User != requestContext.AuthenticatedUserSid)
                return null;

            session.SubscribeCameraStates(requestContext, eventTypes, itemGuids);
            return GetCurrentCameraStates(requestContext, eventTypes, itemGuids);
        }

        internal void UnsubscribeStates(GeminiRequestContext requestContext, int sessionId, int[] eventTypes, Guid[] itemGuids)
        {
            if (!_sessions.TryGetValue(sessionId, out var session))
                return;
            if (session.User != requestContext.AuthenticatedUserSid)
                return;

            // Unsubscribed items leave the shared ping cache only when no other session still
            // subscribes to them.
            var otherSubscriptions = _sessions.Where(s => s.Key != sessionId).SelectMany(s => s.Value.Subscribtions.SelectMany(i => i.Value)).ToList();
            RemoveFromStatesCache(itemGuids.Where(g => !otherSubscriptions.Contains(g)).ToList());
            session.UnsubscribeStates(eventTypes, itemGuids);
        }

        /// <summary>
        /// Null for an unknown id or foreign user. Otherwise it waits for the session's pending
        /// states for up to the given timeout.
        /// </summary>
        internal async Task<CurrentState[]> GetStates(GeminiRequestContext requestContext, int sessionId, int timeout)
        {
            if (!_sessions.TryGetValue(sessionId, out var session))
                return null;

            return session.User == requestContext.AuthenticatedUserSid ? await session.GetStates(timeout).ConfigureAwait(false) : null;
        }

        internal static CurrentState[] GetCurrentServerStates(GeminiRequestContext requestContext, int[] eventTypes, Guid[] itemGuids)
        {
            // If the AllServers grouping id is among the requested ids, sources are looked up for
            // every rule service type and the other ids are not used.
            var sources = SystemMonitorManager.GetServerSourcesByIds(requestContext, itemGuids.Contains(ServerGroupings.AllServers) ? PerformanceRuleServiceTypes.RuleServiceTypes : itemGuids).ToList();

            SystemMonitorStateSourceComponent.StateData[] statesConfig;
            using (var systemMonitorSourceComponent = requestContext.CreateComponent<SystemMonitorStateSourceComponent>())
            {
                // Collector ids are de-duplicated so one query covers servers that share a
                // collector.
                statesConfig = systemMonitorSourceComponent.QuerySystemMonitorServerStates(sources.Select(s => s.DataCollectorId).Distinct().ToArray(), eventTypes);
            }

            var states = new List<CurrentState>();
            foreach (var eventSource in sources)
            {
                // A stored state belongs to a source when the collectors match and its instance id
                // is either empty, meaning the whole collector, or equal to the source's server
                // type.
                var sourceStates = statesConfig.Where(s => s.DataCollectorId.Equals(eventSource.DataCollectorId) && (s.InstanceId == Guid.Empty || s.InstanceId.Equals(new Guid(eventSource.ServerType))));
                foreach (var state in sourceStates)
                {
                    var updateTime = DateTime.UtcNow;
                    var type = Guid.Parse(eventSource.ServerType);
                    // Event types limited to recording servers are skipped for every server type
                    // except recording and failover services.
                    if (PerformanceStateRuleConfigType.RecordingServerOnly.Contains(state.EventType) && !type.Equals(ServiceTypes.ServiceType_RecordingService) && !type.Equals(ServiceTypes.ServiceType_FailoverService))
                        continue;

                    states.Add(new CurrentState(Guid.Parse(eventSource.SourceId), type, state.EventType, state.State, state.TriggerValue, updateTime, eventSource.DataCollectorId));
                    // Seeding the cache here makes this source eligible for ping checks from now
                    // on.
                    AddToCache(new Guid(eventSource.SourceId), eventSource.DataCollectorId, type, updateTime);
                }
            }

            return states.ToArray();
        }

        internal static CurrentState[] GetCurrentCameraStates(GeminiRequestContext requestContext, int[] eventTypes, Guid[] itemGuids)
        {
            // The result maps a camera id string, parsed into a Guid below, to the data collector
            // id that handles that camera.
            var itemDictonaryGuids = SystemMonitorManager.GetCameraSourcesByIds(requestContext, itemGuids);
            SystemMonitorStateSourceComponent.StateData[] statesConfig;
            using (var systemMonitorSourceComponent = requestContext.CreateComponent<SystemMonitorStateSourceComponent>())
            {
                statesConfig = systemMonitorSourceComponent.QuerySystemMonitorCameraStates(eventTypes, itemDictonaryGuids.Select(s => Guid.Parse(s.Key)).ToArray());
            }

            var currentStates = new List<CurrentState>();
            foreach (var eventSource in itemDictonaryGuids)
            {
                // Each stored state is matched to a camera only by collector id, and the returned
                // state takes the camera id from the state's InstanceId.
                foreach (var state in statesConfig.Where(s => s.DataCollectorId.Equals(eventSource.Value)))
                {
                    var updateTime = DateTime.UtcNow;
                    var currentState = new CurrentState(state.InstanceId, CameraGroupings.SingleCamera, state.EventType, state.State, state.TriggerValue, updateTime, eventSource.Value);
                    currentStates.Add(currentState);
                    AddToCache(state.InstanceId, eventSource.Value, CameraGroupings.SingleCamera, updateTime);
                }
            }

            return currentStates.ToArray();
        }

        /// <summary>
        /// Converts a counter change into CurrentState values and passes them to the overload that
        /// delivers them to sessions.
        /// </summary>
        internal void AddStateToSessions(GeminiRequestContext requestContext, CounterStateChangeData changeData, List<SystemMonitorManager.EventSource> sources, SystemMonitorManager.RuleEventType type)
        {
            var states = CurrentStateFromCounterStateChangeData(changeData, sources, type);

            AddStateToSessions(requestContext, states);
        }

        internal void AddStateToSessions(GeminiRequestContext requestContext, IEnumerable<CurrentState> state)
        {
            foreach (var session in _sessions)
            {
                foreach (var currentState in state)
                {
                    // Camera states reach a session only when their collector is among the active
                    // recorders, which are looked up again for each state and session. Server
                    // states are always delivered.
                    if (currentState.ParentId == CameraGroupings.SingleCamera)
                    {
                        if (SystemMonitorManager.GetActiveRecorders(requestContext).Contains(currentState.DataCollectorId))
                            session.Value.AddCameraState(requestContext, currentState);
                    }
                    else
                    {
                        session.Value.AddServerState(requestContext, currentState);
                    }

                    // Runs once per session for each state, so with no sessions the cache is not
                    // updated at all.
                    UpdateCache(currentState);
                }
            }
        }
        /// <summary>
        /// Ids start at 1 and wrap back to 1 at int.MaxValue, so 0 and negative ids are never
        /// handed out. The increment is atomic, so concurrent starts receive different ids.
        /// </summary>
        private int GetNewSessionId()
        {
            int current, id;
            do
            {
                // If another thread moves the counter between this read and the exchange, the
                // exchange fails and the loop reads again. Example: reading int.MaxValue hands out
                // 1 and stores 2.
                current = _nextSessionId;
                id = current == int.MaxValue ? 1 : current;
            } while (Interlocked.CompareExchange(ref _nextSessionId, id + 1, current) != current);
            return id;
        }

        /// <summary>
        /// Event types 3, 4, 5 and 10 become camera states, grouped as SingleCamera and taking each
        /// source's own collector id. All other types take the source's server type and the change
        /// data's collector id.
        /// </summary>
        private static IEnumerable<CurrentState> CurrentStateFromCounterStateChangeData(CounterStateChangeData data, List<SystemMonitorManager.EventSource> sources, SystemMonitorManager.RuleEventType type)
        {
            var currentStates = new List<CurrentState>();
            var updateTime = DateTime.UtcNow;

            switch (type.EventType)
            {
                case 3:
                case 4:
                case 5:
                case 10:
                    {
                        foreach (var eventSource in sources)
                            currentStates.Add(new CurrentState(Guid.Parse(eventSource.SourceId), CameraGroupings.SingleCamera, type.EventType, (CounterState)data.State, data.TriggerValue, updateTime, eventSource.DataCollectorId));
                        return currentStates;
                    }
            }

            // Without sources, non-camera events produce an empty list.
            if (sources != null)
            {
                var states = sources.Select(eventSource => new CurrentState(Guid.Parse(eventSource.SourceId), Guid.Parse(eventSource.ServerType), type.EventType, (CounterState)data.State, data.TriggerValue, updateTime, data.DataCollectorId));
                currentStates.AddRange(states);
            }

            return currentStates;
        }

        /// <summary>
        /// Creates an entry for an unknown collector. A source that is already present keeps its
        /// first type, but PingDate is always refreshed, and the final assignment stores a newly
        /// created entry.
        /// </summary>
        private static void AddToCache(Guid sourceId, int dataCollectorId, Guid type, DateTime updateTime)
        {
            if (!_statesCacheHelper.TryGetValue(dataCollectorId, out var stateCacheHelper))
                stateCacheHelper = new StateCacheHelper();

            if (!stateCacheHelper.Sources.ContainsKey(sourceId))
                stateCacheHelper.Sources.TryAdd(sourceId, type);

            stateCacheHelper.PingDate = updateTime;

            _statesCacheHelper[dataCollectorId] = stateCacheHelper;
        }

        /// <summary>
        /// Removes the given ids from every collector's entry. Entries left with no sources are
        /// collected first and removed after the loop, so the dictionary is not changed while its
        /// own entries are being walked.
        /// </summary>
        private static void RemoveFromStatesCache(List<Guid> obsoleteSources)
        {
            var missingHosts = new List<int>();
            foreach (var entry in _statesCacheHelper)
            {
                foreach (var obsolete in obsoleteSources)
                {
                    entry.Value.Sources.TryRemove(obsolete, out var cachedSource);
                }

                if (entry.Value.Sources.Count == 0)
                    missingHosts.Add(entry.Key);
            }

            foreach (var missingHost in missingHosts)
            {
                _statesCacheHelper.TryRemove(missingHost, out var cacheHelper);
            }
        }

        /// <summary>
        /// Only the first entry containing the state's id is touched. Any state refreshes its
        /// PingDate, which postpones the next probe, but only type 9 states overwrite the cached
        /// State that ping results are compared against.
        /// </summary>
        private static void UpdateCache(CurrentState state)
        {
            foreach (var stateCacheHelper in _statesCacheHelper)
            {
                if (!stateCacheHelper.Value.Sources.ContainsKey(state.Id))
                    continue;

                stateCacheHelper.Value.PingDate = state.UpdateTime;

                if (state.StateType != 9)
                    break;

                stateCacheHelper.Value.State = state.State;
                break;
            }
        }

        /// <summary>
        /// Runs from the timer with the request context captured in StartService. The first loop
        /// starts at most one host probe per cache entry, and the second loop handles the probe
        /// results as they finish.
        /// </summary>
        private async void PingServersAsync(GeminiRequestContext systemRequestContext)
        {
            await _syncLock.WaitAsync();
            try
            {
                var hostNamesAreAlive = new Dictionary<string, Task<bool>>();
                foreach (var stateCacheHelper in _statesCacheHelper)
                {
                    DateTime nowTicks = DateTime.UtcNow;
                    // Entries refreshed within the last minute are skipped. Example: a PingDate
                    // set 30 seconds ago gives 30 seconds of ticks, which is less than the
                    // interval, so the entry is not probed.
                    if (PingInterval > nowTicks.Ticks - stateCacheHelper.Value.PingDate.Ticks)
                        continue;

                    foreach (var source in stateCacheHelper.Value.Sources)
                    {
                        // Recording services and cameras are checked first through the recorder's
                        // service status.
                        if (source.Value.Equals(ServiceTypes.ServiceType_RecordingService) || source.Value.Equals(CameraGroupings.SingleCamera) || source.Value.Equals(CameraGroupings.SingleCameraGroup))
                        {
                            // A recording service source is its own recorder unless a recorder id
                            // was already cached for this entry.
                            var recorderId = stateCacheHelper.Value.AlternativeRecordingServerId.Equals(Guid.Empty) ? source.Key : stateCacheHelper.Value.AlternativeRecordingServerId;

                            if (source.Value.Equals(CameraGroupings.SingleCamera) || source.Value.Equals(CameraGroupings.SingleCameraGroup))
                            {
                                // For a camera, the recorder is found from the device id on first
                                // use and cached. Every later source in this entry then uses that
                                // recorder id.
                                if (stateCacheHelper.Value.AlternativeRecordingServerId.Equals(Guid.Empty))
                                {
                                    recorderId = ConfigurationDataManager.FindRecorderIdByDeviceId(systemRequestContext, source.Key);
                                    stateCacheHelper.Value.AlternativeRecordingServerId = recorderId;
                                }
                            }

                            // A running recorder settles the whole entry, so no host probe is
                            // started for it.
                            if (IsRecorderRunning(systemRequestContext, recorderId, stateCacheHelper.Value))
                                break;
                        }

                        // Reached when the recorder is not running or the source is not a recorder
                        // or camera type. The host name is resolved once and cached, and a
                        // collector without a matching host moves on to its next source.
                        var hostName = stateCacheHelper.Value.HostName;
                        if (stateCacheHelper.Value.HostName == null)
                        {
                            var dcapHostAdrresses = DataCollectorHost.GetDataCollectorHosts(systemRequestContext, stateCacheHelper.Key);
                            var dcapHostAdrress = dcapHostAdrresses.FirstOrDefault(h => h.DataCollectorId == stateCacheHelper.Key);
                            if (dcapHostAdrress == null)
                                continue;

                            hostName = dcapHostAdrress.HostName;
                            stateCacheHelper.Value.HostName = hostName;
                        }

                        // A host is probed at most once per run. After starting a probe the loop
                        // leaves the entry, and if the host is already being probed the next
                        // source is tried.
                        if (!hostNamesAreAlive.ContainsKey(hostName))
                        {
                            hostNamesAreAlive.Add(hostName, LiveDataCollector.IsDataCollectorAlive(hostName));
                            break;//Don't do ping checks on everything in the DC within the same minute
                        }
                    }
                }

                if (hostNamesAreAlive.Count <= 0)
                    return;

                while (hostNamesAreAlive.Count > 0)
                {
                    // Probes are handled in the order they finish. The host name is recovered by
                    // matching the finished task's Id, and removing that host ends the loop once
                    // every probe is handled.
                    var firstFinished = await Task.WhenAny(hostNamesAreAlive.Select(i => i.Value));
                    var hostName = hostNamesAreAlive.Where(i => i.Value.Id == firstFinished.Id).FirstOrDefault().Key;
                    hostNamesAreAlive.Remove(hostName);

                    // Every cache entry that shares the host name, ignoring case, receives the
                    // probe result.
                    foreach (var stateCacheHelper in _statesCacheHelper.Where(h => h.Value.HostName != null && h.Value.HostName.Equals(hostName, StringComparison.OrdinalIgnoreCase)).ToList())
                    {
                        if (stateCacheHelper.Value != null)
                        {
                            stateCacheHelper.Value.PingDate = DateTime.UtcNow;
                            // States are pushed only when the result disagrees with the cache:
                            // alive while not OK, or not alive while not Error. The type 9 states
                            // sent then update the cached State through UpdateCache, so the next
                            // identical result sends nothing.
                            if ((firstFinished.Result && stateCacheHelper.Value.State != CounterState.OK) || (!firstFinished.Result && stateCacheHelper.Value.State != CounterState.Error))
                                AddServerOnlineSessionStates(systemRequestContext, firstFinished.Result, stateCacheHelper.Value.Sources);
                        }
                    }
                }
            }
            finally
            {
                _syncLock.Release();
            }
        }

        /// <summary>
        /// Returns true only for a Running service status. The two caught exception types count as
        /// not running, which lets the caller go on to a host probe.
        /// </summary>
        private bool IsRecorderRunning(GeminiRequestContext systemRequestContext, Guid recorderId, StateCacheHelper stateCacheHelper)
        {
            try
            {
                var result = RecordingServerServiceController.GetRecordingServerServiceStatus(systemRequestContext, recorderId.ToString());

                if (result == ServiceControllerStatus.Running)
                {
                    // A running recorder whose cached state is not OK has all of that entry's
                    // sources reported as OK.
                    if (stateCacheHelper.State != CounterState.OK)
                    {//Recorder is online, but not supposed to be. update all....
                        AddServerOnlineSessionStates(systemRequestContext, true, stateCacheHelper.Sources);
                    }

                    return true;
                }
            }
            catch (RecordingServerServiceControllerExceptions)
            { }
            catch (RecordingServerNotFoundException)
            { }

            return false;
        }

        /// <summary>
        /// Builds one type 9 state per cached source, OK when the result is true and Error
        /// otherwise, using the state's numeric value as trigger value and -1 as collector id, then
        /// delivers them to all sessions.
        /// </summary>
        private void AddServerOnlineSessionStates(GeminiRequestContext systemRequestContext, bool result, ConcurrentDictionary<Guid, Guid> sources)
        {
            var currentStates = new List<CurrentState>();
            foreach (var source in sources)
            {
                var updateTime = DateTime.UtcNow;
                var state = result ? VideoOS.Management.Common.CounterState.OK : VideoOS.Management.Common.CounterState.Error;

                var currentState = new CurrentState(source.Key, source.Value, 9, state, (double)state, updateTime, -1);
                currentStates.Add(currentState);
            }

            AddStateToSessions(systemRequestContext, currentStates);
        }

        /// <summary>
        /// Stop the service
        /// </summary>
        /// <param name="requestContext">Context used</param>
        public void StopService(GeminiRequestContext requestContext)
        {
            // Same teardown as Dispose. Clearing the static cache affects every instance.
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
        /// Dispose all resources used by the service
        /// </summary>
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
        /// Start the service
        /// </summary>
        /// <param name="requestContext">Context used</param>
        public void StartService(GeminiRequestContext requestContext)
        {
            // First clean-up runs one minute after start and then every minute.
            _sessionCleanTimer = new System.Threading.Timer(CleanSessions, null, TimeSpan.FromMinutes(SessionCleanMinutes), TimeSpan.FromMinutes(SessionCleanMinutes));
            // A System.Timers.Timer built with only an interval starts disabled, so pings begin
            // once StartStateSession enables it.
            _timer = new System.Timers.Timer(new TimeSpan(PingInterval).TotalMilliseconds);
            _timer.Elapsed += (sender, args) => PingServersAsync(requestContext);
        }
    }
}
