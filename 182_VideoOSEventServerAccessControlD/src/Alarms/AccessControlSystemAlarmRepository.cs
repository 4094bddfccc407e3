/*
 * Adapts an alarm manager for one access control system to the plugin-facing alarm repository
 * contract, and raises alarm change notifications toward the plugin. Queries and updates pass
 * through to AccessControlAlarmManager together with AccessControlSystemId, so both properties
 * must be set first. Until then each call logs an error and returns nothing. FireAlarmStateChange
 * packs its arguments into an AccessControlAlarm carrying one AccessControlAlarmUpdate and raises
 * AlarmChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Extensions.Logging;

using VideoOS.EventServer.AccessControl.Domain.Repository;
using VideoOS.Platform.AccessControl.Alarms;

namespace VideoOS.EventServer.AccessControl.Domain.Alarms
{
    /// <summary>
    /// DRARIVEL AC plugin's alarm repository that supports basic alarm manager functions for DRARIVEL AC plugin.
    /// </summary>
    public sealed class AccessControlSystemAlarmRepository : IAccessControlSystemAlarmRepository
    {
        /// <summary>
        /// Receives the errors written when the repository is not configured or when notifying a
        /// handler fails.
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Injectable class constructor.
        /// </summary>
        /// <param name="logger">ILogger interface the plugin will use to writing to the Event Server log.</param>
        public AccessControlSystemAlarmRepository(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Starts out holding an empty handler, so raising the event with no plugin subscribers
        /// does nothing.
        /// </summary>
        public event EventHandler<AlarmChangedEventArgs> AlarmChanged = (a, e) => { };

        public IEnumerable<IACAlarmData> GetAlarmsForEvent(string eventId, bool includeClosedAlarms)
        {
            // An empty Guid counts as not configured, the same as a missing manager; the method
            // logs and returns an empty sequence instead of calling the manager.
            if (AccessControlAlarmManager == null || AccessControlSystemId.Equals(Guid.Empty))
            {
                _logger.LogError(
                    $"Error in {nameof(AccessControlSystemAlarmRepository)}: AccessControlSystemId is {AccessControlSystemId}, AccessControlAlarmManager is {AccessControlAlarmManager}");
                return Enumerable.Empty<IACAlarmData>();
            }

            // ToArray materialises the manager's result, so the caller receives a finished
            // collection rather than a deferred query.
            return AccessControlAlarmManager
                .GetAlarmsForEvent(AccessControlSystemId, eventId, includeClosedAlarms).ToArray();
        }

        public IEnumerable<IACAlarmData> GetAlarmsForSource(string sourceId,
            string eventTypeId,
            bool includeClosedAlarms)
        {
            if (AccessControlAlarmManager == null || AccessControlSystemId.Equals(Guid.Empty))
            {
                _logger.LogError(
                    $"Error in {nameof(AccessControlSystemAlarmRepository)}: AccessControlSystemId is {AccessControlSystemId}, AccessControlAlarmManager is {AccessControlAlarmManager}");
                return Enumerable.Empty<IACAlarmData>();
            }

            return AccessControlAlarmManager
                .GetAlarmsForSource(AccessControlSystemId, sourceId, eventTypeId, includeClosedAlarms).ToArray();
        }
        /// <summary>
        /// When unconfigured, this only logs. When configured, the manager is called with the alarm
        /// id alone; AccessControlSystemId is checked but not passed.
        /// </summary>
        public void UpdateAlarm(Guid alarmId, ACAlarmUpdateRequest updateRequest)
        {
            if (AccessControlAlarmManager == null || AccessControlSystemId.Equals(Guid.Empty))
            {
                _logger.LogError(
                    $"Error in {nameof(AccessControlSystemAlarmRepository)}: AccessControlSystemId is {AccessControlSystemId}, AccessControlAlarmManager is {AccessControlAlarmManager}");
                return;
            }
            AccessControlAlarmManager.UpdateAlarm(alarmId, updateRequest);
        }

        /// <inheritdoc/>
        public IAccessControlAlarmManager AccessControlAlarmManager { get; set; }

        /// <inheritdoc/>
        public Guid AccessControlSystemId { get; set; }

        public bool HasAlarmChangeSubscribers()
        {
            return AlarmChanged != null;
        }

        public void FireAlarmStateChange(Guid alarmId,
            int state,
            string stateName,
            string externalEventId,
            string externalEventTypeId,
            string externalSourceId,
            DateTime timestamp,
            string @operator,
            string reasonCode,
            string reasonData,
            IEnumerable<KeyValuePair<string, string>> updates)
        {
            try
            {
                // Takes the value of the first entry whose key is exactly "Comment". For example,
                // [("Comment","door forced"),("Comment","x")] yields "door forced". If updates is
                // null or has no such key, comment is null, because FirstOrDefault returns a
                // default pair.
                string comment = updates?.FirstOrDefault(u => u.Key == "Comment").Value;
                // State and state name go both on the alarm and on its single update. On the
                // alarm, the source id comes before the event type id.
                AlarmChanged?.Invoke(this, new AlarmChangedEventArgs(new AccessControlAlarm(
                    alarmId,
                    externalEventId,
                    externalSourceId,
                    externalEventTypeId,
                    state,
                    stateName,
                    new AccessControlAlarmUpdate(timestamp, @operator, state, stateName, comment, reasonCode,
                        reasonData))));
            }
            catch (Exception e)
            {
                // Exceptions from building the alarm or from any handler are logged here and not
                // passed on to the caller.
                _logger.LogError($"Error notifying access control plugin. {e}");
            }
        }
    }

    /// <summary>
    /// Holds the fields of one alarm update. The constructor sets them and they cannot be changed
    /// from outside.
    /// </summary>
    public class AccessControlAlarmUpdate : IACAlarmUpdate
    {
        public AccessControlAlarmUpdate(DateTime timestamp,
            string @operator,
            int? stateId,
            string stateName,
            string comment,
            string reasonCode,
            string reasonData)
        {
            Timestamp = timestamp;
            Operator = @operator;
            StateId = stateId;
            StateName = stateName;
            Comment = comment;
            ReasonCode = reasonCode;
            ReasonData = reasonData;
        }

        public DateTime Timestamp { get; private set; }
        public string Operator { get; private set; }
        public int? StateId { get; private set; }
        public string StateName { get; private set; }
        public string Comment { get; private set; }
        public string ReasonCode { get; private set; }
        public string ReasonData { get; private set; }
    }
}
