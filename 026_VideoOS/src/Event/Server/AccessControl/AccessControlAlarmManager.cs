/*
 * Bridges VMS alarm changes and access control systems in both directions. Start subscribes to the
 * change notifier. Created alarms whose base event is an access control event, and updates that
 * change state, are routed to the owning system's repository. Along the way their event type and
 * source are turned into external ids, and the change is fired through FireAlarmStateChange. The
 * repository map is the shared state: RegisterSystem fills it, RemoveSystem or Close empties it,
 * and one lock guards it. The query methods and UpdateAlarm work the other way, reading or
 * changing stored alarms for the access control side.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Event.Server.DB.AlarmDbHandlers;
using VideoOS.Event.Server.DRARIVEL.PlugIn.Interfaces;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Platform.AccessControl.Alarms;
using VideoOS.Platform.Data;
using VideoOS.EventServer.AccessControl.Plugin;

namespace VideoOS.Event.Server.AccessControl
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    /// <summary>
    /// This class manages the handling of alarms from access control systems.
    /// </summary>
    internal class AccessControlAlarmManager : IAccessControlAlarmManager
    {
        private readonly AccessControlManager _accessControlManager;
        private readonly SQLManager _sqlManager;
        /// <summary>
        /// Maps each registered access control system id to its alarm repository. An alarm for a
        /// system that is not in this map is dropped silently in ProcessAlarmData.
        /// </summary>
        private readonly IDictionary<Guid, IAccessControlAlarmRepository> _alarmRepositories =
            new Dictionary<Guid, IAccessControlAlarmRepository>();
        /// <summary>
        /// Guards every access to _alarmRepositories. ProcessAlarmData and RemoveSystem take the
        /// repository out under the lock and call into it only after releasing it.
        /// </summary>
        private object _alarmRepositoriesLock = new object();
        private readonly IAlarmChangeNotifier _alarmChangeNotifier;

        public AccessControlAlarmManager(AccessControlManager accessControlManager, SQLManager sqlManager, IAlarmChangeNotifier alarmChangeNotifier)
        {
            _accessControlManager = accessControlManager;
            _sqlManager = sqlManager;
            _alarmChangeNotifier = alarmChangeNotifier;
        }

        /// <summary>
        /// Must be called before any alarm change reaches a repository. Subscribing twice would
        /// deliver each change twice, as C# events keep duplicate handlers.
        /// </summary>
        public void Start()
        {
            _alarmChangeNotifier.AlarmCreated += _alarmChangeNotifier_AlarmCreated;
            _alarmChangeNotifier.AlarmUpdated += _alarmChangeNotifier_AlarmUpdated;
        }

        public void Close()
        {
            _alarmChangeNotifier.AlarmCreated -= _alarmChangeNotifier_AlarmCreated;
            _alarmChangeNotifier.AlarmUpdated -= _alarmChangeNotifier_AlarmUpdated;
            // RemoveSystem takes this same lock again. Monitor locks are reentrant, so the thread
            // does not deadlock, and holding the lock keeps RegisterSystem out until the loop
            // finishes.
            lock (_alarmRepositoriesLock)
            {
                // The keys are copied with ToArray because RemoveSystem removes entries, which
                // would invalidate a live enumerator over the dictionary.
                foreach (var systemId in _alarmRepositories.Keys.ToArray())
                {
                    RemoveSystem(systemId);
                }
            }
        }

        /// <summary>
        /// Registers a system for alarm handling.
        /// </summary>
        public void RegisterSystem(Guid accessControlSystemId, AccessControlSystem accessControlSystem)
        {
            // Only repositories implementing IAccessControlAlarmRepository are registered; any
            // other repository, or a null one, leaves the system without alarm notifications.
            // Registering the same id again replaces the earlier entry.
            var repository = accessControlSystem.AlarmRepository as IAccessControlAlarmRepository;
            if (repository != null)
            {
                lock (_alarmRepositoriesLock)
                {
                    _alarmRepositories[accessControlSystemId] = repository;
                    // Links the repository to this manager and to its system id; RemoveSystem
                    // resets both links.
                    repository.AccessControlAlarmManager = this;
                    repository.AccessControlSystemId = accessControlSystemId;
                }
            }
        }

        public void RemoveSystem(Guid accessControlSystemId)
        {
            IAccessControlAlarmRepository repository;
            lock (_alarmRepositoriesLock)
            {
                if (_alarmRepositories.TryGetValue(accessControlSystemId, out repository))
                {
                    _alarmRepositories.Remove(accessControlSystemId);
                }
            }
            // The repository's links are cleared after the lock is released. For an id that was
            // never registered, repository stays null and nothing happens.
            if (repository != null)
            {
                repository.AccessControlAlarmManager = null;
                repository.AccessControlSystemId = Guid.Empty;
            }
        }

        void _alarmChangeNotifier_AlarmCreated(object sender, AlarmCreatedEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            NotifyAlarmCreated(e.Alarm, e.BaseEvent);
        }

        void _alarmChangeNotifier_AlarmUpdated(object sender, AlarmUpdatedEventArgs e)
        {
            if (e == null || e.Data == null)
            {
                return;
            }
            var data = e.Data;
            // Only the fields needed to decide on and describe a state change are passed on; a
            // null event or null data is ignored above.
            NotifyAlarmUpdated(data.AlarmIds, data.StateChanged, data.State, data.Timestamp, data.Operator);
        }

        private void NotifyAlarmCreated(Platform.Data.Alarm alarm, BaseEvent baseEvent)
        {
            // Alarms raised from any event other than an access control event are ignored. For
            // created alarms the operator is passed as null.
            var accessControlEvent = baseEvent as AccessControlEvent;
            if (accessControlEvent != null)
            {
                ProcessAlarmData(alarm.EventHeader.ID,
                    alarm.State, alarm.StateName,
                    accessControlEvent.AccessControlSystemId,
                    accessControlEvent.AccessControlSystemEventId,
                    accessControlEvent.AccessControlEventTypeId,
                    accessControlEvent.AccessControlEventSourceId,
                    accessControlEvent.EventHeader.Timestamp,
                    null);
            }
        }

        private void NotifyAlarmUpdated(IEnumerable<Guid> alarmIds, bool stateChanged, int state, DateTime timestamp, string @operator)
        {
            // Updates that did not change the state end here, as do updates that no repository has
            // subscribers for, so no database query is made.
            if (!stateChanged || !HasAlarmChangeSubscribers())
            {
                return;
            }
            // Reads the stored access control details of the updated alarms: each alarm's system,
            // external event id, event type and source.
            var alarms = _sqlManager.GetAccessControlAlarms(alarmIds);
            foreach (var a in alarms)
            {
                // A failed state lookup ends the whole method rather than skipping one alarm, so
                // no alarm later in the list is forwarded either.
                var stateInfo = _sqlManager.AlarmDataSettingsManager.LookupState(state);
                if (stateInfo == null || string.IsNullOrEmpty(stateInfo.Name))
                {
                    Log.Error(this, "Could not look up alarm state with number " + state.ToString(CultureInfo.InvariantCulture) + " in notification for alarm with id " + a.AlarmId);
                    return;
                }
                ProcessAlarmData(a.AlarmId, state, stateInfo.Name,
                    a.AccessControlSystemId,
                    a.ExternalEventId, a.EventTypeId, a.SourceId, timestamp, @operator);
            }
        }

        /// <summary>
        /// True as soon as one registered repository reports subscribers; false when no repository
        /// is registered.
        /// </summary>
        private bool HasAlarmChangeSubscribers()
        {
            lock (_alarmRepositoriesLock)
            {
                return _alarmRepositories.Values.Any(r => r.HasAlarmChangeSubscribers());
            }
        }

        /// <summary>
        /// Shared exit for created and updated alarms. It resolves the system's repository,
        /// translates the internal event type and source ids into the element's ExternalId values,
        /// then fires the state change. A missing system, type or source is logged and drops the
        /// notification; an unregistered system drops it without a log.
        /// </summary>
        private void ProcessAlarmData(Guid alarmId, int state, string stateName, Guid accessControlSystemId, string externalEventId, Guid eventTypeId, Guid sourceId, DateTime timestamp, string @operator)
        {
            IAccessControlAlarmRepository alarmRepository;
            lock (_alarmRepositoriesLock)
            {
                if (!_alarmRepositories.TryGetValue(accessControlSystemId, out alarmRepository))
                {
                    // The corresponding access control system is not running.
                    return;
                }
            }
            // The repository map and the access control manager are looked up separately. A system
            // can therefore be registered here yet unknown to the manager, and that case is
            // logged.
            var system = _accessControlManager.GetAccessControlSystem(accessControlSystemId);
            if (system == null)
            {
                Log.Error(this, "Could not find an access control system with id " + accessControlSystemId);
                return;
            }
            var manager = system.GetAccessControlSystemManager();
            var eventType = manager.GetAccessControlElement(eventTypeId);
            if (eventType == null)
            {
                Log.Error(this, "Could not find an event type with id " + eventTypeId);
                return;
            }
            var eventSource = manager.GetAccessControlElement(sourceId);
            if (eventSource == null)
            {
                Log.Error(this, "Could not find an event source with id " + sourceId);
                return;
            }

            // Runs outside the lock, so registration and removal are not held up while the
            // repository handles the change.
            alarmRepository.FireAlarmStateChange(alarmId, state, stateName, externalEventId, eventType.ExternalId, eventSource.ExternalId, timestamp, @operator);
        }

        /// <summary>
        /// Iterator method: nothing runs, including the system lookup and its log line, until the
        /// caller enumerates the result. Each stored alarm for the event id is given back the
        /// external ids of its source and type. An alarm whose source, type or state cannot be
        /// resolved is logged and skipped, and the rest of the sequence continues.
        /// </summary>
        public IEnumerable<IACAlarmData> GetAlarmsForEvent(Guid accessControlSystemId, string eventId, bool includeClosedAlarms)
        {
            var system = _accessControlManager.GetAccessControlSystem(accessControlSystemId);
            if (system == null)
            {
                Log.Error(this, "Could not find an access control system with id " + accessControlSystemId);
                yield break;
            }
            var manager = system.GetAccessControlSystemManager();
            var alarms = _sqlManager.GetAccessControlAlarms(accessControlSystemId, eventId, includeClosedAlarms);
            foreach (var a in alarms)
            {
                var eventSource = manager.GetAccessControlElement(a.SourceId);
                if (eventSource == null)
                {
                    Log.Error(this, "Could not find an event source with id " + a.SourceId);
                    continue;
                }
                var eventType = manager.GetAccessControlElement(a.EventTypeId);
                if (eventType == null)
                {
                    Log.Error(this, "Could not find an event type with id " + a.EventTypeId);
                    continue;
                }
                if (!a.State.HasValue)
                {
                    Log.Error(this, "No state was found for alarm with id " + a.AlarmId);
                    continue;
                }
                yield return new AccessControlAlarmData(a.AlarmId, a.ExternalEventId, eventSource.ExternalId, eventType.ExternalId, a.State.Value, a.StateName);
            }
        }

        /// <summary>
        /// Iterator method with deferred execution. Unlike GetAlarmsForEvent, it resolves the event
        /// type and source once, up front, and a failure there ends the sequence empty. The
        /// caller's own id strings are then echoed into every result.
        /// </summary>
        public IEnumerable<IACAlarmData> GetAlarmsForSource(Guid accessControlSystemId, string sourceId, string eventTypeId, bool includeClosedAlarms)
        {
            var system = _accessControlManager.GetAccessControlSystem(accessControlSystemId);
            if (system == null)
            {
                Log.Error(this, "Could not find an access control system with id " + accessControlSystemId);
                yield break;
            }
            var manager = system.GetAccessControlSystemManager();
            var eventType = manager.GetAccessControlElement(eventTypeId);
            if (eventType == null)
            {
                Log.Error(this, "Could not find an event type with id " + eventTypeId);
                yield break;
            }
            var eventSource = manager.GetAccessControlElement(sourceId);
            if (eventSource == null)
            {
                Log.Error(this, "Could not find an event source with id " + sourceId);
                yield break;
            }
            // The query uses the resolved internal ids, eventSource.Id and eventType.Id, not the
            // strings passed in.
            var alarms = _sqlManager.GetAccessControlAlarms(accessControlSystemId, eventSource.Id, eventType.Id, includeClosedAlarms);
            foreach (var a in alarms)
            {
                if (!a.State.HasValue)
                {
                    Log.Error(this, "No state was found for alarm with id " + a.AlarmId);
                    continue;
                }
                yield return new AccessControlAlarmData(a.AlarmId, a.ExternalEventId, sourceId, eventTypeId, a.State.Value, a.StateName);
            }
        }

        /// <summary>
        /// Changes one or more properties of a VMS alarm.
        /// </summary>
        public void UpdateAlarm(Guid alarmId, ACAlarmUpdateRequest update)
        {
            // Only the State field of the request is applied here; a request without a state
            // changes nothing.
            if (update.State.HasValue)
            {
                // Look up the alarm state in the VMS.
                var alarmState = _sqlManager.AlarmDataSettingsManager.LookupState(update.State.Value);
                if (alarmState == null || String.IsNullOrEmpty(alarmState.Name))
                {
                    Log.Error(this, "Could not look up alarm state with number " + update.State.Value.ToString(CultureInfo.InvariantCulture) + " in update request for alarm with id " + alarmId);
                    return;
                }
                // The value written is the id of the looked-up state entry, not the number given
                // in the request.
                _sqlManager.UpdateAlarm(alarmId, new KeyValuePair<string, string>("State", alarmState.Id.ToString()));
            }
        }
    }
}
