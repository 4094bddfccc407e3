/*
 * Links the video platform's alarms to registered access control systems, in both directions.
 * Start subscribes to the platform's new-alarm and changed-alarm messages. For alarms raised by an
 * access control server, unit or event source, ProcessAlarmData turns internal ids into the
 * system's external ids and passes the state change to that system's alarm repository. Systems are
 * attached with RegisterSystem and detached with RemoveSystem; the dictionary of their
 * repositories is shared with the message callbacks and guarded by one lock. Callers can also
 * update an alarm's state by number, or list stored alarms for an external event or for a source
 * and event type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.AccessControl.Domain.Repository;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Alarms;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;

namespace VideoOS.EventServer.AccessControl.Domain.Alarms
{
    using Message = VideoOS.Platform.Messaging.Message;

    public class AccessControlAlarmManager : IAccessControlAlarmManager
    {
        /// <summary>
        /// The three element kinds whose alarms are forwarded; IsAccessControlAlarm tests an
        /// alarm's source kind against this set.
        /// </summary>
        private static readonly Guid[] _accessControlKinds = new Guid[] {AccessControlKind.AccessControlServerKind, AccessControlKind.AccessControlUnitKind, AccessControlKind.AccessControlEventSourceKind};

        private readonly IAccessControlManager _accessControlManager;
        private readonly IAccessControlAlarmRepository _accessControlAlarmRepository;
        private readonly IAlarmSettingsRepository _alarmSettingsRepository;
        private readonly IAlarmRepository _alarmRepository;
        private readonly ILogger _logger;
        /// <summary>
        /// Maps an access control system id to the alarm repository that receives its
        /// notifications. It is read and written from message callbacks and public calls, so every
        /// access holds _alarmRepositoriesLock.
        /// </summary>
        private readonly Dictionary<Guid, IAccessControlSystemAlarmRepository> _accessControlSystemAlarmRepositories = new Dictionary<Guid, IAccessControlSystemAlarmRepository>();
        private readonly object _alarmRepositoriesLock = new object();

        /// <summary>
        /// Tokens from RegisterReceiver, kept so Close can unregister the same two receivers that
        /// Start created.
        /// </summary>
        private object _alarmCreatedReceiver;
        private object _alarmUpdatedReceiver;

        public AccessControlAlarmManager(IAccessControlManager accessControlManager, IAccessControlAlarmRepository accessControlAlarmRepository, IAlarmRepository alarmRepository, IAlarmSettingsRepository alarmSettingsRepository, ILogger logger)
        {
            _accessControlManager = accessControlManager;
            _accessControlAlarmRepository = accessControlAlarmRepository;
            _alarmSettingsRepository = alarmSettingsRepository;
            _logger = logger;
            _alarmRepository = alarmRepository;
        }

        public void Start()
        {
            // New alarms go to a synchronous handler. Changed alarms go to an async handler that
            // may query the alarm database.
            _alarmCreatedReceiver = EnvironmentManager.Instance.RegisterReceiver(AlarmChangeNotifierAlarmCreated, new MessageIdFilter(MessageId.Server.NewAlarmIndication));
            _alarmUpdatedReceiver = EnvironmentManager.Instance.RegisterReceiver(AlarmChangeNotifierAlarmUpdatedAsync, new MessageIdFilter(MessageId.Server.ChangedAlarmIndication));
        }

        public void Close()
        {
            EnvironmentManager.Instance.UnRegisterReceiver(_alarmCreatedReceiver);
            EnvironmentManager.Instance.UnRegisterReceiver(_alarmUpdatedReceiver);

            lock (_alarmRepositoriesLock)
            {
                // The keys are copied first because RemoveSystem deletes entries, and a dictionary
                // cannot change while it is being enumerated. RemoveSystem takes the same lock
                // again, and a Monitor lock lets the thread that holds it enter again.
                foreach (Guid accessControlSystemId in _accessControlSystemAlarmRepositories.Keys.ToArray())
                {
                    RemoveSystem(accessControlSystemId);
                }
            }
        }

        public void RegisterSystem(Guid accessControlSystemId, IAccessControlSystem accessControlSystem)
        {
            // A system whose AlarmRepository does not implement
            // IAccessControlSystemAlarmRepository is never registered, so its alarms are dropped
            // quietly in ProcessAlarmData. Registering an id again replaces the earlier repository
            // without clearing its back-references.
            if (accessControlSystem.AlarmRepository is IAccessControlSystemAlarmRepository alarmRepository)
            {
                lock (_alarmRepositoriesLock)
                {
                    _accessControlSystemAlarmRepositories[accessControlSystemId] = alarmRepository;
                    // The repository gets a back-reference and its system id, so it can call this
                    // manager, for example UpdateAlarm and the GetAlarmsFor methods.
                    alarmRepository.AccessControlAlarmManager = this;
                    alarmRepository.AccessControlSystemId = accessControlSystemId;
                }
            }
        }

        public void RemoveSystem(Guid accessControlSystemId)
        {
            IAccessControlSystemAlarmRepository alarmRepository;
            lock (_alarmRepositoriesLock)
            {
                if (_accessControlSystemAlarmRepositories.TryGetValue(accessControlSystemId, out alarmRepository))
                {
                    // The entry is removed under the lock, but the back-references are cleared
                    // after the lock is released. An id that was never registered leaves
                    // alarmRepository null, and nothing else happens.
                    _accessControlSystemAlarmRepositories.Remove(accessControlSystemId);
                }
            }

            if (alarmRepository != null)
            {
                alarmRepository.AccessControlAlarmManager = null;
                alarmRepository.AccessControlSystemId = Guid.Empty;
            }
        }

        public void UpdateAlarm(Guid alarmId, ACAlarmUpdateRequest update)
        {
            // Only a state change is applied; a request with no State is ignored, comment
            // included. The state number is first resolved to a configured AlarmState, because the
            // alarm repository takes the state's Id, not its number. The calls block on .Result.
            if (update.State != null)
            {
                AlarmState state = _alarmSettingsRepository.GetAlarmStateAsync(update.State.Value).Result;
                if (state == null || String.IsNullOrEmpty(state.Name))
                {
                    _logger.LogError($"Could not look up alarm state with number {update.State.Value.ToString(CultureInfo.InvariantCulture)} in update request for alarm with id {alarmId}");
                    return;
                }
                // The comment is written together with the new state. The null arguments leave the
                // other alarm fields as passed by the repository's own rules.
                _ = _alarmRepository.UpdateAlarm(alarmId, state.Id, null, update.Comment, null).Result;
            }
        }

        private object AlarmChangeNotifierAlarmCreated(Message message, FQID destination, FQID source)
        {
            if (message.Data is Alarm alarm)
            {
                if (IsAccessControlAlarm(alarm))
                {
                    NotifyAlarmCreated(alarm);
                }
            }

            // Unlike the update handler, this one does not check for subscribers first.
            return this;
        }

        private async Task<object> AlarmChangeNotifierAlarmUpdatedAsync(Message message, FQID destination, FQID source)
        {
            // Returning early when no registered repository has change subscribers avoids the
            // alarm database lookups below.
            if (!HasAlarmChangeSubscribers())
            {
                return null;
            }

            // Detailed data is tested first. If ChangedAlarmDataDetailed derives from
            // ChangedAlarmData, the order matters, since the second test would also match detailed
            // data.
            if (message.Data is ChangedAlarmDataDetailed data)
            {
                return await AlarmChangeNotifierAlarmUpdatedAsync(data).ConfigureAwait(false);
            }

            if (message.Data is ChangedAlarmData data2)
            {
                return await AlarmChangeNotifierAlarmUpdatedLegacyAsync(data2).ConfigureAwait(false);
            }

            return null;
        }

        private async Task<object> AlarmChangeNotifierAlarmUpdatedLegacyAsync(ChangedAlarmData data)
        {
            // Legacy data carrying a per-alarm or per-source hint is logged as unexpected. In
            // every case no notification is sent.
            if (data.ChangeHint == "SingleAlarm" || data.ChangeHint == "MassUpdateForSource")
            {
                _logger.LogError("Got ChangeAlarmData data instance when ChangeHint = '" + data.ChangeHint + "' which should not happen.");
            }

            return await Task.FromResult<object>(null).ConfigureAwait(false);
        }

        private async Task<object> AlarmChangeNotifierAlarmUpdatedAsync(ChangedAlarmDataDetailed data)
        {
            // Only state changes are forwarded; changes to other fields return without any lookup.
            if (!data.StateChanged)
            {
                return null;
            }

            // The hint selects how the affected alarms are fetched. For example, "SingleAlarm"
            // with a non-empty AlarmId loads one alarm. "MassUpdateForSource" with a non-empty
            // SourceId loads every alarm of that source. Any other hint, or an empty id, gives
            // null, and nothing is sent.
            bool usingAlarmId = data.ChangeHint == "SingleAlarm" && data.AlarmId != Guid.Empty;
            bool usingSourceId = data.ChangeHint == "MassUpdateForSource" && data.SourceId != Guid.Empty;

            IEnumerable<AlarmLine> alarms = usingAlarmId
                ? new List<AlarmLine> { await _alarmRepository.GetAlarmByIdAsync(data.AlarmId).ConfigureAwait(false) }
                : usingSourceId ? await _alarmRepository.GetAlarmBySourceAsync(data.SourceId).ConfigureAwait(false) : null;

            if (alarms == null)
            {
                return null;
            }

            await NotifyAlarmUpdatedAsync(alarms, data.Updates).ConfigureAwait(false);

            return null;
        }

        private void NotifyAlarmCreated(Alarm alarm)
        {
            // CustomTag is read as JSON, and its AccessControlSystemEventId property supplies the
            // external event id. The server id of the source FQID is passed on as the access
            // control system id, which is the key RegisterSystem used.
            dynamic tags = JsonConvert.DeserializeObject(alarm.EventHeader.CustomTag);
            dynamic externalEventId = tags.AccessControlSystemEventId.Value;
            var server = alarm.EventHeader.Source.FQID.ServerId;
            var eventTypeId = alarm.EventHeader.MessageId;
            var sourceId = alarm.EventHeader.Source.FQID.ObjectId;
            // A new alarm has no operator, reason or update list, so those are passed as null.
            ProcessAlarmData(
                alarm.EventHeader.ID,
                alarm.State,
                alarm.StateName,
                server.Id,
                externalEventId,
                eventTypeId,
                sourceId,
                alarm.EventHeader.Timestamp,
                @operator: null,
                reasonCode: null,
                reasonData: null,
                updates: null);
        }

        private async Task NotifyAlarmUpdatedAsync(IEnumerable<AlarmLine> alarms, IEnumerable<KeyValuePair<string, string>> updates)
        {
            // Only alarms that have a stored access control record are notified. The records
            // supply the system, external event, event type and source ids that an AlarmLine does
            // not carry.
            IEnumerable<AccessControlAlarmRecord> alarmData = _accessControlAlarmRepository
                .GetAccessControlAlarms(alarms.Select(x => x.Id));

            foreach (AccessControlAlarmRecord data in alarmData)
            {
                // Single throws if the fetched alarms hold none, or more than one, line with this
                // record's id.
                AlarmLine alarm = alarms.Single(x => x.Id == data.AlarmId);

                // A state name sent in the update list is used as given. A missing key yields the
                // default pair whose Value is null, and that falls back to looking up the
                // configured state by number. Keys are matched case-sensitively.
                string stateName = updates?.FirstOrDefault(u => StringComparer.Ordinal.Equals(u.Key, "StateName")).Value;
                if (string.IsNullOrEmpty(stateName))
                {
                    AlarmState state = await _alarmSettingsRepository.GetAlarmStateAsync(alarm.State).ConfigureAwait(false);
                    if (state == null || String.IsNullOrEmpty(state.Name))
                    {
                        _logger.LogError($"Could not look up alarm state with number {alarm.State.ToString(CultureInfo.InvariantCulture)} in notification for alarm with id {data.AlarmId}");
                        // Returning here ends the loop, so records after this one in the same
                        // batch are not notified.
                        return;
                    }

                    stateName = state.Name;
                }

                // Reason code and data are taken only from the update list, and are null when
                // absent or when there is no list.
                string reasonCode = updates?.FirstOrDefault(u => StringComparer.Ordinal.Equals(u.Key, "ReasonCode")).Value;
                string reasonData = updates?.FirstOrDefault(u => StringComparer.Ordinal.Equals(u.Key, "ReasonData")).Value;
                
                // The assigned user of the alarm line is passed on as the operator.
                ProcessAlarmData(
                    data.AlarmId,
                    alarm.State,
                    stateName,
                    data.AccessControlSystemId,
                    data.ExternalEventId,
                    data.EventTypeId,
                    data.SourceId,
                    alarm.Timestamp,
                    alarm.AssignedTo,
                    reasonCode,
                    reasonData,
                    updates);
            }
        }

        private static bool IsAccessControlAlarm(Alarm alarm)
        {
            // Kind is taken from the alarm's event source FQID, so alarms raised by other device
            // types are left alone.
            return _accessControlKinds.Contains(alarm.EventHeader.Source.FQID.Kind);
        }

        private bool HasAlarmChangeSubscribers()
        {
            lock (_alarmRepositoriesLock)
            {
                return _accessControlSystemAlarmRepositories.Values.Any(r => r.HasAlarmChangeSubscribers());
            }
        }

        private void ProcessAlarmData(
            Guid alarmId,
            int state,
            string stateName,
            Guid accessControlSystemId,
            string externalEventId,
            Guid eventTypeId,
            Guid sourceId,
            DateTime timestamp,
            string @operator,
            string reasonCode,
            string reasonData,
            IEnumerable<KeyValuePair<string, string>> updates)
        {
            IAccessControlSystemAlarmRepository repository;
            lock (_alarmRepositoriesLock)
            {
                // An unregistered system is skipped without logging. The repository is read under
                // the lock, but it is called after the lock is released, so FireAlarmStateChange
                // runs without holding it.
                if(!_accessControlSystemAlarmRepositories.TryGetValue(accessControlSystemId, out repository))
                {
                    return;
                }
            }

            IAccessControlSystem accessControlSystem = _accessControlManager.GetAccessControlSystem(accessControlSystemId);
            if (accessControlSystem == null)
            {
                _logger.LogError($"Could not find an access control system with id {accessControlSystemId}");
                return;
            }

            // Event type and source are stored as internal element ids. The access control system
            // expects its own external ids, so both are resolved here, and a missing element stops
            // the notification with an error log.
            AccessControlSystemManager accessControlSystemManager = accessControlSystem.GetAccessControlSystemManager();
            AccessControlElement eventType = accessControlSystemManager.GetAccessControlElement(eventTypeId);
            if (eventType == null)
            {
                _logger.LogError($"Could not find an event type with id {eventTypeId}");
                return;
            }

            AccessControlElement eventSource = accessControlSystemManager.GetAccessControlElement(sourceId);
            if (eventSource == null)
            {
                _logger.LogError($"Could not find an event source with id {sourceId}");
                return;
            }

            repository.FireAlarmStateChange(alarmId, state, stateName, externalEventId, eventType.ExternalId, eventSource.ExternalId, timestamp, @operator, reasonCode, reasonData, updates);
        }

        /// <summary>
        /// This is an iterator, so nothing here runs, logging included, until the caller enumerates
        /// the result. A record whose source, event type or state cannot be resolved is logged and
        /// skipped, while the other records are still returned.
        /// </summary>
        public IEnumerable<IACAlarmData> GetAlarmsForEvent(Guid accessControlSystemId, string eventId, bool includeClosedAlarms)
        {
            IAccessControlSystem accessControlSystem = _accessControlManager.GetAccessControlSystem(accessControlSystemId);
            if (accessControlSystem == null)
            {
                _logger.LogError($"Could not find an access control system with id {accessControlSystemId}");
                yield break;
            }

            AccessControlSystemManager accessControlSystemManager = accessControlSystem.GetAccessControlSystemManager();
            // The records are filtered by the external event id. The source and event type stored
            // on each record are resolved one by one inside the loop.
            foreach (AccessControlAlarmRecord data in _accessControlAlarmRepository.GetAccessControlAlarms(accessControlSystemId, eventId, includeClosedAlarms))
            {
                AccessControlElement eventSource = accessControlSystemManager.GetAccessControlElement(data.SourceId);
                if (eventSource == null)
                {
                    _logger.LogError($"Could not find an event source with id {data.SourceId}");
                    continue;
                }

                AccessControlElement eventType = accessControlSystemManager.GetAccessControlElement(data.EventTypeId);
                if (eventType == null)
                {
                    _logger.LogError($"Could not find an event type with id {data.EventTypeId}");
                    continue;
                }

                if (!data.State.HasValue)
                {
                    _logger.LogError($"No state was found for alarm with id {data.AlarmId}");
                    continue;
                }

                yield return new AccessControlAlarmData(data.AlarmId, data.ExternalEventId, eventSource.ExternalId, eventType.ExternalId, data.State.Value, data.StateName);
            }
        }

        /// <summary>
        /// The source and event type arrive as external ids and are resolved to internal ids to
        /// query the store. If either cannot be resolved, the sequence ends empty. The yielded data
        /// uses the caller's external strings unchanged.
        /// </summary>
        public IEnumerable<IACAlarmData> GetAlarmsForSource(Guid accessControlSystemId, string sourceId, string eventTypeId, bool includeClosedAlarms)
        {
            IAccessControlSystem accessControlSystem = _accessControlManager.GetAccessControlSystem(accessControlSystemId);
            if (accessControlSystem == null)
            {
                _logger.LogError($"Could not find an access control system with id {accessControlSystemId}");
                yield break;
            }

            AccessControlSystemManager accessControlSystemManager = accessControlSystem.GetAccessControlSystemManager();

            AccessControlElement eventType = accessControlSystemManager.GetAccessControlElement(eventTypeId);
            if (eventType == null)
            {
                _logger.LogError("Could not find an event type with id " + eventTypeId);
                yield break;
            }

            AccessControlElement eventSource = accessControlSystemManager.GetAccessControlElement(sourceId);
            if (eventSource == null)
            {
                _logger.LogError("Could not find an event source with id " + sourceId);
                yield break;
            }

            // All records share the same source and type, so the only per-record check is for a
            // missing state.
            foreach (AccessControlAlarmRecord data in _accessControlAlarmRepository.GetAccessControlAlarms(accessControlSystemId, eventSource.Id, eventType.Id, includeClosedAlarms))
            {
                if (!data.State.HasValue)
                {
                    _logger.LogError($"No state was found for alarm with id {data.AlarmId}");
                    continue;
                }

                yield return new AccessControlAlarmData(data.AlarmId, data.ExternalEventId, sourceId, eventTypeId, data.State.Value, data.StateName);
            }
        }
    }
}
