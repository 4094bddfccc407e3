using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Communication;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Utilities.Validation;
using ILogger = Microsoft.Extensions.Logging.ILogger;

namespace VideoOS.RemoteClient.GisMapData.MapItems.Alarms
{
    /// <summary>
    /// Per event server, either an alarm line session or a paged query supplies the alarms; a
    /// session which fails is abandoned and the paged query answers that call instead.
    /// </summary>
    public class AlarmProvider : IAlarmProvider, IDisposable
    {
        /// <summary>
        /// The minimum event server version which supports alarm line sessions (3.0).
        /// </summary>
        private static readonly Version MinimumSessionServerVersion = new Version(3, 0);

        /// <summary>
        /// The page size used during a paged alarm query.
        /// </summary>
        private const int PageSize = 2000;

        /// <summary>
        /// The state value both filters select on, and the one Apply keeps an alarm for.
        /// </summary>
        private const int ActiveAlarmState = 1;

        /// <summary>
        /// The cap on the number of devices an alarm line session retains alarms for.
        /// </summary>
        private const int MaximumRetainedDeviceCount = 500;

        private readonly ILogger _logger;

        /// <summary>
        /// The capacity an alarm line session starts at; it is doubled until the entire set is known.
        /// </summary>
        private const int InitialSessionCapacity = 2000;

        /// <summary>
        /// The cap on the capacity of an alarm line session.
        /// </summary>
        private const int MaximumSessionCapacity = 1000000;

        /// <summary>
        /// Filled once per server on first lookup and not refreshed; accessed without a lock.
        /// </summary>
        private readonly Dictionary<ServerId, Dictionary<string, AlarmDefinition>> _alarmDefinitions;

        /// <summary>
        /// Accessed only under <see cref="_clientManagerLock"/>.
        /// </summary>
        private readonly AlarmCommandClientManager _clientManager;

        /// <summary>
        /// The alarm line session for each event server.
        /// </summary>
        private readonly Dictionary<ServerId, AlarmLineSession> _sessions;

        /// <summary>
        /// Set only by Dispose; a Get already running when it is set still completes.
        /// </summary>
        private bool _disposed;

        private readonly IEventServerCommunicationFailureClassifier _failureClassifier;
        /// <summary>
        /// Guards <see cref="_sessions"/> and <see cref="_sessionSupport"/>.
        /// </summary>
        private readonly object _sessionsLock = new object();
        /// <summary>
        /// A cached answer per server, including false after a failed version check, so an
        /// unreachable server is not asked again.
        /// </summary>
        private readonly Dictionary<ServerId, bool> _sessionSupport;
        private readonly object _clientManagerLock = new object();

        public AlarmProvider([NotNull] ILogger logger)
        {
            logger.NullCheck();

            _logger = logger;
            _alarmDefinitions = new Dictionary<ServerId, Dictionary<string, AlarmDefinition>>();
            _sessions = new Dictionary<ServerId, AlarmLineSession>();
            _sessionSupport = new Dictionary<ServerId, bool>();
            _clientManager = new AlarmCommandClientManager();
            _failureClassifier = new EventServerCommunicationFailureClassifier();
        }

        /// <inheritdoc />
        public IEnumerable<AlarmViewModel> Get(ServerId serverId, IReadOnlyCollection<Guid> deviceIds)
        {
            // An empty device set would otherwise start a session retaining no devices.
            if (_disposed || deviceIds == null || deviceIds.Count == 0)
            {
                return Enumerable.Empty<AlarmViewModel>();
            }

            // Null from the session means unsupported or failed, so paging answers this call.
            var alarmLines = GetAlarmLinesFromSession(serverId, deviceIds)
                             ?? GetAlarmLinesByPaging(serverId, deviceIds);

            // Materialised so the caller never enumerates over the session's dictionary outside
            // its lock.
            return alarmLines
                .Select(al => new AlarmViewModel
                {
                    Name = al.Name,
                    DeviceId = al.SourceId,
                    AlarmId = al.Id,
                    ServerId = serverId
                })
                .ToList();
        }

        /// <summary>
        /// Reads the alarms for the given devices from an alarm line session.  The session is
        /// started once per event server and restarted only when it doesn't cover the requested
        /// devices; thereafter it is only updated with the changes reported by the server.
        /// </summary>
        /// <returns>
        /// The alarms or <c>null</c> when the event server does not support an alarm line session,
        /// or the session failed, in which case alarms are retrieved with <see cref="GetAlarmLinesByPaging"/>.
        /// </returns>
        private List<AlarmLine> GetAlarmLinesFromSession(ServerId serverId, IReadOnlyCollection<Guid> deviceIds)
        {
            if (!SupportsAlarmLineSessions(serverId))
            {
                return null;
            }

            var session = GetOrCreateSession(serverId);
            try
            {
                // Serialises retrievals on one session so a restart and a drain can't interleave.
                lock (session.SyncRoot)
                {
                    var sessionWasStarted = false;
                    if (!session.Covers(deviceIds))
                    {
                        //  Retain the alarms for more devices than those currently needed, so that
                        //  returning to previously viewed parts of the map doesn't restart the
                        //  session.  Beyond a limit only the requested devices are retained.
                        var devicesToRetain = session.WidenTo(deviceIds, MaximumRetainedDeviceCount);

                        var wasStarted = session.IsStarted;
                        // The old session is stopped before the new one starts, so at most one per
                        // server is open on the server.
                        StopSession(serverId, session);
                        session.Start(GetAlarmCommandClient(serverId).StartAlarmLineSession(CreateFilter()), devicesToRetain);
                        sessionWasStarted = true;
                        _logger.LogInformation(
                            "{Action} alarm line session {SessionId} on server {ServerId}, retaining alarms for {DeviceCount} device(s).",
                            wasStarted ? "Restarted" : "Started",
                            session.SessionId,
                            serverId,
                            devicesToRetain.Count);
                    }

                    // A fresh session reports every active alarm as inserted, so draining it
                    // populates the retained set.
                    var changeCount = DrainSession(serverId, session);
                    if (sessionWasStarted)
                    {
                        _logger.LogInformation(
                            "Alarm line session {SessionId} on server {ServerId} populated from {ChangeCount} reported change(s); retained {RetainedCount} alarm(s) for the observed devices.",
                            session.SessionId,
                            serverId,
                            changeCount,
                            session.RetainedAlarmCount);
                    }

                    var requestedDevices = new HashSet<Guid>(deviceIds);
                    return session.CurrentAlarmLines().Where(a => requestedDevices.Contains(a.SourceId)).ToList();
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(
                    "Alarm line session failed for server {ServerId}, falling back to paged alarm retrieval: {ExceptionMessage}. Exception: {Exception}",
                    serverId,
                    ex.Message,
                    ex);

                // Taken again because the first lock was released when the exception left it.
                lock (session.SyncRoot)
                {
                    StopSession(serverId, session);
                }
                // Removed so the next call creates a new session object rather than reusing this
                // one.
                ForgetSession(serverId);
                return null;
            }
        }

        /// <summary>
        /// Reads all of the changes the event server has reported for the session.
        /// </summary>
        /// <remarks>
        /// When a poll fills the newly requested capacity, the capacity is grown and the session
        /// polled again, until the changes fit or the maximum capacity is reached.  When growing
        /// fails with a transient failure, the capacity is rolled back to the last confirmed one.
        /// </remarks>
        private int DrainSession(ServerId serverId, AlarmLineSession session)
        {
            var client = GetAlarmCommandClient(serverId);
            var changeCount = 0;
            while (true)
            {
                // Captured before the poll so RecordPoll and the rollback test compare against
                // what was actually requested.
                var capacityUsed = session.RequestedCapacity;
                AlarmUpdateData alarmUpdates;
                //  A failure at a capacity already confirmed, or on the first poll, falls to the
                //  caller, which abandons the session and uses the paged query instead.
                try
                {
                    alarmUpdates = client.GetSessionAlarmLines(capacityUsed, session.SessionId);
                }
                catch (Exception ex) when (session.ConfirmedCapacity > 0 && capacityUsed > session.ConfirmedCapacity && _failureClassifier.IsTransient(ex))
                {
                    session.RollbackCapacity();
                    _logger.LogWarning(
                        "Alarm line session for server {ServerId} could not grow past {SafeCapacity} alarms: {ExceptionMessage}. Continuing at that capacity; alarms outside this window will not be tracked until the session restarts. Exception: {Exception}",
                        serverId,
                        session.RequestedCapacity,
                        ex.Message,
                        ex);
                    return changeCount;
                }
                // A null answer ends the drain with the changes applied so far.
                if (alarmUpdates == null)
                {
                    return changeCount;
                }

                // Every reported change counts, including those for devices not retained, since
                // the capacity limits reported changes, not retained alarms.
                var pollChangeCount = session.Apply(alarmUpdates);
                changeCount += pollChangeCount;

                switch (session.RecordPoll(capacityUsed, pollChangeCount, MaximumSessionCapacity))
                {
                    case AlarmSessionPollOutcome.Complete:
                        return changeCount;

                    case AlarmSessionPollOutcome.MaximumCapacityReached:
                        _logger.LogWarning(
                            "Alarm line session for server {ServerId} reached the maximum session capacity of {MaximumSessionCapacity}; alarms outside this window will not be tracked until the session restarts.",
                            serverId,
                            MaximumSessionCapacity);
                        return changeCount;

                    case AlarmSessionPollOutcome.GrowAndRetry:
                        //  The session has more alarms than allowed for; the capacity has been grown
                        //  and the session is read again.
                        _logger.LogInformation(
                            "Alarm line session for server {ServerId} filled its {PreviousCapacity} capacity request; growing to {NewCapacity} and re-reading.",
                            serverId,
                            capacityUsed,
                            session.RequestedCapacity);
                        continue;
                }
            }
        }

        /// <summary>
        /// Retrieves the active alarms of the given devices with the paged query.
        /// </summary>
        /// <returns>
        /// The alarms, or an empty list when a page could not be retrieved.
        /// </returns>
        private List<AlarmLine> GetAlarmLinesByPaging(
            ServerId serverId,
            IReadOnlyCollection<Guid> deviceIds)
        {
            return ReadAllPages(serverId, CreateFilter(), deviceIds)
                   ?? new List<AlarmLine>();
        }

        /// <returns>
        /// The alarms, or <c>null</c> when a page could not be retrieved, in which case whichever of
        /// them had arrived are not presented as though they were the complete set.
        /// </returns>
        private List<AlarmLine> ReadAllPages(
            ServerId serverId,
            AlarmFilter filter,
            IReadOnlyCollection<Guid> deviceIds)
        {
            var observedDevices = new HashSet<Guid>(deviceIds);
            var alarmLines = new List<AlarmLine>();
            try
            {
                var client = GetAlarmCommandClient(serverId);
                var index = 0;
                while (true)
                {
                    // The index is a row offset: 0, 2000, 4000 and so on.
                    var page = client.GetAlarmLines(index, PageSize, filter);
                    if (page == null || page.Length == 0)
                    {
                        break;
                    }

                    //  The filter doesn't bound what comes back to the requested devices (see
                    //  CreateFilter), so the locally held set is bounded to those which are observed.
                    alarmLines.AddRange(page.Where(a => a != null && observedDevices.Contains(a.SourceId)));
                    // A short page is the last, which saves a round trip returning an empty page.
                    if (page.Length < PageSize)
                    {
                        break;
                    }

                    index += PageSize;
                }
            }
            catch (Exception ex)
            {
                _logger.LogError("Error retrieving alarms: {ExceptionMessage}. Exception: {Exception}", ex.Message, ex);
                // Null rather than the partial list, so a partial result isn't shown as the
                // complete set.
                return null;
            }

            return alarmLines;
        }

        /// <summary>
        /// The filter used both to start the alarm line session and to retrieve alarms by paging.
        /// </summary>
        /// <remarks>
        /// The filter only selects alarms in the active state; it doesn't bound them to the devices
        /// they relate to.  The alarms belonging to the requested devices are therefore identified
        /// locally, in <see cref="ReadAllPages"/> and <see cref="AlarmLineSession.Apply"/>.
        /// </remarks>
        private static AlarmFilter CreateFilter()
        {
            var condition = new Condition
            {
                Operator = Operator.Equals,
                Target = Target.State,
                Value = ActiveAlarmState
            };

            return new AlarmFilter
            {
                Conditions = new[] { condition },
                Orders = new[]
                {
                    new OrderBy
                    {
                        // Newest first, so that when a session's capacity truncates the changes,
                        // the most recent alarms are the ones reported.
                        Order = Order.Descending,
                        Target = Target.Timestamp
                    }
                }
            };
        }

        private bool SupportsAlarmLineSessions(ServerId serverId)
        {
            lock (_sessionsLock)
            {
                if (_sessionSupport.TryGetValue(serverId, out var supported))
                {
                    return supported;
                }
            }

            //  Resolve outside the lock: continuing past this point isn't time critical, and re-resolving
            //  the version would simply arrive at the same answer.
            bool determinedSupport;
            try
            {
                var version = ServerReceiver.GetEventServerVersion2(serverId);
                // A server reporting no version is treated as not supporting sessions.
                determinedSupport = version != null && version >= MinimumSessionServerVersion;
                if (determinedSupport)
                {
                    _logger.LogInformation("Event server on {ServerId} reports version {EventServerVersion}; retrieving alarms with alarm line sessions.", serverId, version);
                }
                else
                {
                    _logger.LogInformation("Event server on {ServerId} reports version {EventServerVersion}, below {MinimumVersion}; retrieving alarms with the paged query.", serverId, version, MinimumSessionServerVersion);
                }
            }
            catch (Exception ex)
            {
                //  Fall back to the paged query.
                determinedSupport = false;
                _logger.LogError(
                    "Could not determine the event server version for server {ServerId}, using paged alarm retrieval: {ExceptionMessage}. Exception: {Exception}",
                    serverId,
                    ex.Message,
                    ex);
            }

            lock (_sessionsLock)
            {
                // Two threads may both resolve; the later write wins, with the same answer.
                _sessionSupport[serverId] = determinedSupport;
            }

            return determinedSupport;
        }

        /// <summary>
        /// Thread safe access to the alarm command client of a server.
        /// </summary>
        private AlarmClient GetAlarmCommandClient(ServerId serverId)
        {
            // The client manager isn't shared between threads without this lock.
            lock (_clientManagerLock)
            {
                return _clientManager.GetAlarmCommandClient(serverId);
            }
        }

        private AlarmLineSession GetOrCreateSession(ServerId serverId)
        {
            lock (_sessionsLock)
            {
                if (!_sessions.TryGetValue(serverId, out var session))
                {
                    session = new AlarmLineSession();
                    _sessions.Add(serverId, session);
                }
                return session;
            }
        }

        private void ForgetSession(ServerId serverId)
        {
            lock (_sessionsLock)
            {
                _sessions.Remove(serverId);
            }
        }

        private void StopSession(ServerId serverId, AlarmLineSession session)
        {
            if (!session.IsStarted)
            {
                return;
            }

            try
            {
                GetAlarmCommandClient(serverId).StopAlarmLineSession(session.SessionId);
            }
            catch (Exception ex)
            {
                //  A session which could not be stopped is still reset locally.
                _logger.LogWarning("Could not stop the alarm line session for server {ServerId}: {ExceptionMessage}", serverId, ex.Message);
            }
            finally
            {
                // Reset even on failure, so IsStarted is false and the next retrieval starts
                // afresh.
                session.Reset();
            }
        }

        public IEnumerable<Guid> GetAlarmRelatedDevices(ServerId serverId, string alarmName)
        {
            var alarmDefinition = GetAlarmDefinition(serverId, alarmName);
            // Null-propagation covers only a missing definition; a definition whose RelatedCameras
            // is null throws here.
            return alarmDefinition?.RelatedCameras
                       .Select(relatedCamera => relatedCamera.ObjectId) ?? new List<Guid>();
        }

        public Guid GetAlarmDefinitionIdentifier(ServerId serverId, string alarmName)
        {
            var alarmDefinition = GetAlarmDefinition(serverId, alarmName);
            // Guid.Empty when the name is unknown or the definitions couldn't be read.
            return alarmDefinition?.Id ?? Guid.Empty;
        }

        private AlarmDefinition GetAlarmDefinition(ServerId serverId, string alarmName)
        {
            AlarmDefinition alarmDefinition = null;

            // After a failed read nothing is cached, so the next lookup tries again.
            if (!_alarmDefinitions.ContainsKey(serverId))
            {
                try
                {
                    var configurationClientManager = new ConfigurationClientManager();
                    var alarmDefinitions = configurationClientManager.GetConfigurationClient(serverId).GetAlarmDefinitions();

                    _alarmDefinitions.Add(serverId, IndexByName(alarmDefinitions));
                }
                catch(Exception ex)
                {
                    _logger.LogError("{ExceptionMessage}", ex.Message);
                }
            }

            // A null name would throw in the dictionary lookup, so it is excluded first.
            if (alarmName != null && _alarmDefinitions.TryGetValue(serverId, out var index) && index.TryGetValue(alarmName, out var definition))
            {
                alarmDefinition = definition;
            }

            return alarmDefinition;
        }

        /// <summary>
        /// The definition of each alarm, by its name.
        /// </summary>
        /// <remarks>
        /// When more than one is defined under a name, the first is used.
        /// </remarks>
        private static Dictionary<string, AlarmDefinition> IndexByName(IEnumerable<AlarmDefinition> alarmDefinitions)
        {
            // Ordinal, so names differing only in case are distinct.
            var definitions = new Dictionary<string, AlarmDefinition>(StringComparer.Ordinal);
            foreach (var alarmDefinition in alarmDefinitions)
            {
                var name = alarmDefinition?.Name;
                if (name != null && !definitions.ContainsKey(name))
                {
                    definitions.Add(name, alarmDefinition);
                }
            }
            return definitions;
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if(!disposing) return;
            if(_disposed) return;

            _disposed = true;

            List<KeyValuePair<ServerId, AlarmLineSession>> sessions;
            lock (_sessionsLock)
            {
                // Copied and cleared under the lock, then stopped outside it, so a stop never
                // holds the sessions lock while waiting on a session's lock.
                sessions = _sessions.ToList();
                _sessions.Clear();
            }

            foreach (var session in sessions)
            {
                lock (session.Value.SyncRoot)
                {
                    StopSession(session.Key, session.Value);
                }
            }

            try
            {
                // Called without _clientManagerLock.
                _clientManager.Close();
            }
            catch (Exception ex)
            {
                _logger.LogWarning("Could not close the alarm command client manager: {ExceptionMessage}", ex.Message);
            }
        }

        /// <summary>
        /// The alarms known from one alarm line session.
        /// </summary>
        /// <remarks>
        /// Only active alarms which relate to one of the retained devices are kept; the session
        /// reports changes to alarms of every device.
        /// </remarks>
        internal sealed class AlarmLineSession
        {
            private readonly Dictionary<Guid, AlarmLine> _alarmLines = new Dictionary<Guid, AlarmLine>();
            private HashSet<Guid> _deviceIds;

            /// <summary>
            /// Held for the duration of a retrieval.
            /// </summary>
            public object SyncRoot { get; } = new object();
            public Guid SessionId { get; private set; }
            public int RetainedAlarmCount => _alarmLines.Count;
            /// <summary>
            /// The capacity requested of the server, i.e. the most alarm changes it'll report.
            /// </summary>
            public int RequestedCapacity { get; private set; }
            /// <summary>
            /// The capacity used by the last poll.
            /// </summary>
            public int ConfirmedCapacity { get; private set; }
            public bool IsStarted => SessionId != Guid.Empty;

            public bool Covers(IReadOnlyCollection<Guid> deviceIds)
            {
                // IsSupersetOf on an empty request is true, but Get never passes one.
                return IsStarted && _deviceIds != null && _deviceIds.IsSupersetOf(deviceIds);
            }

            /// <param name="deviceIds">
            /// The devices needed now.
            /// </param>
            /// <returns>
            /// The devices the alarms should be retained for: those already retained together with
            /// <paramref name="deviceIds"/>, or <paramref name="deviceIds"/> alone when the
            /// combined set would exceed <paramref name="maximumDeviceCount"/>.
            /// </returns>
            public IReadOnlyCollection<Guid> WidenTo(IReadOnlyCollection<Guid> deviceIds, int maximumDeviceCount)
            {
                if (_deviceIds == null)
                {
                    return deviceIds;
                }

                var combined = new HashSet<Guid>(_deviceIds);
                combined.UnionWith(deviceIds);
                // Example: 450 retained plus 60 new, with 10 in common, is 500 and is kept; one
                // more device would make 501 and drop back to the requested ones.
                if (combined.Count > maximumDeviceCount)
                {
                    return deviceIds;
                }

                IReadOnlyCollection<Guid> widened = combined.ToList();
                return widened;
            }

            public void Start(Guid sessionId, IReadOnlyCollection<Guid> deviceIds)
            {
                SessionId = sessionId;
                _deviceIds = new HashSet<Guid>(deviceIds);
                _alarmLines.Clear();
                RequestedCapacity = InitialSessionCapacity;
                // Zero, so the first poll always counts as grown and is checked for having filled
                // its capacity.
                ConfirmedCapacity = 0;
            }

            public void Reset()
            {
                SessionId = Guid.Empty;
                _deviceIds = null;
                _alarmLines.Clear();
                RequestedCapacity = 0;
                ConfirmedCapacity = 0;
            }

            /// <summary>
            /// Whether the event server has more alarms to report.
            /// </summary>
            /// <remarks>
            /// When the capacity used grew since the last poll and the changes reported fill the
            /// added capacity, there may be more changes than were reported; the capacity is then
            /// grown, up to <paramref name="maximumCapacity"/>.
            /// </remarks>
            public AlarmSessionPollOutcome RecordPoll(int capacityUsed, int changeCount, int maximumCapacity)
            {
                // Example: the first poll at 2000 against 0 confirmed yields 2000 new; 2000
                // changes fill it, so it grows to 4000; the re-read then has 2000 new, and fewer
                // than that is Complete.
                var capacityGrewSinceTheLastPoll = capacityUsed != ConfirmedCapacity;
                var newChanges = capacityUsed - ConfirmedCapacity;
                ConfirmedCapacity = capacityUsed;

                // Equal counts mean the window may have been exactly full, so growing is the
                // cautious reading.
                if (capacityGrewSinceTheLastPoll && changeCount >= newChanges)
                {
                    //  Not all of the changes may fit within the capacity used for this poll.
                    if (capacityUsed >= maximumCapacity)
                    {
                        return AlarmSessionPollOutcome.MaximumCapacityReached;
                    }

                    GrowCapacity(maximumCapacity);
                    return AlarmSessionPollOutcome.GrowAndRetry;
                }

                return AlarmSessionPollOutcome.Complete;
            }

            private void GrowCapacity(int maximumCapacity)
            {
                // Widened to long so doubling near the maximum cannot overflow before the cap
                // applies.
                RequestedCapacity = (int)Math.Min((long)RequestedCapacity * 2, maximumCapacity);
            }

            /// <summary>
            /// Undoes the growing of the capacity: the capacity last used is restored.
            /// </summary>
            public void RollbackCapacity()
            {
                // Makes the next request equal the confirmed capacity, which the rollback test
                // then leaves to propagate.
                RequestedCapacity = ConfirmedCapacity;
            }

            /// <summary>
            /// Applies the changes reported by an <see cref="AlarmUpdateData"/> update.
            /// </summary>
            public int Apply(AlarmUpdateData update)
            {
                var changeCount = 0;
                // Inserted and updated are handled alike: each is kept or removed by its current
                // state and device.
                foreach (var alarmLine in AsEnumerable(update.Inserted).Concat(AsEnumerable(update.Updated)))
                {
                    changeCount++;
                    if (alarmLine == null)
                    {
                        continue;
                    }

                    if (alarmLine.State == ActiveAlarmState && IsRetained(alarmLine.SourceId))
                    {
                        _alarmLines[alarmLine.Id] = alarmLine;
                    }
                    else
                    {
                        //  An alarm which is no longer active, or whose device isn't retained,
                        //  leaves the held set.
                        _alarmLines.Remove(alarmLine.Id);
                    }
                }

                // Deletions are counted toward the capacity as well as insertions and updates.
                foreach (var alarmId in AsEnumerable(update.Deleted))
                {
                    changeCount++;
                    //  A deleted alarm is removed regardless of any filter by device.
                    _alarmLines.Remove(alarmId);
                }

                return changeCount;
            }

            public List<AlarmLine> CurrentAlarmLines()
            {
                return _alarmLines.Values.ToList();
            }

            private bool IsRetained(Guid deviceId)
            {
                return _deviceIds != null && _deviceIds.Contains(deviceId);
            }

            /// <summary>
            /// The server may send null for an empty change list.
            /// </summary>
            private static IEnumerable<T> AsEnumerable<T>(T[] items)
            {
                return items ?? Enumerable.Empty<T>();
            }
        }
    }
}
