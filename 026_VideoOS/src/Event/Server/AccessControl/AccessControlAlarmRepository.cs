/*
 * Passes alarm queries and updates to an injected IAccessControlAlarmManager for one access
 * control system, and raises AlarmChanged when a state change is reported. Both
 * AccessControlAlarmManager and AccessControlSystemId must be set before use. Until then each
 * query logs an error and returns an empty sequence, and each update logs and does nothing.
 * FireAlarmStateChange packs the raw state values into an alarm with an update record and hands it
 * to the subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Platform.AccessControl.Alarms;

namespace VideoOS.Event.Server.AccessControl
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    internal class AccessControlAlarmRepository : IACAlarmRepository, IAccessControlAlarmRepository
    {
        public IEnumerable<IACAlarmData> GetAlarmsForEvent(string eventId, bool includeClosedAlarms)
        {
            // The same guard opens all three manager calls; a Guid.Empty system id counts as not
            // configured.
            if (AccessControlAlarmManager == null || AccessControlSystemId.Equals(Guid.Empty))
            {
                Log.Error(this,
                    "Error in AccessControlAlarmRepository: AccessControlSystemId is " + AccessControlSystemId +
                    ", AccessControlAlarmManager is " + AccessControlAlarmManager);
                return Enumerable.Empty<IACAlarmData>();
            }
            // ToArray runs the manager's query at once, so callers get a fixed snapshot rather
            // than a lazily evaluated sequence.
            return AccessControlAlarmManager.GetAlarmsForEvent(AccessControlSystemId, eventId, includeClosedAlarms).ToArray();
        }

        public IEnumerable<IACAlarmData> GetAlarmsForSource(string sourceId, string eventTypeId, bool includeClosedAlarms)
        {
            if (AccessControlAlarmManager == null || AccessControlSystemId.Equals(Guid.Empty))
            {
                Log.Error(this,
                    "Error in AccessControlAlarmRepository: AccessControlSystemId is " + AccessControlSystemId +
                    ", AccessControlAlarmManager is " + AccessControlAlarmManager);
                return Enumerable.Empty<IACAlarmData>();
            }
            return AccessControlAlarmManager.GetAlarmsForSource(AccessControlSystemId, sourceId, eventTypeId,
                includeClosedAlarms).ToArray();
        }

        public void UpdateAlarm(Guid alarmId, ACAlarmUpdateRequest update)
        {
            if (AccessControlAlarmManager == null || AccessControlSystemId.Equals(Guid.Empty))
            {
                Log.Error(this,
                    "Error in AccessControlAlarmRepository: AccessControlSystemId is " + AccessControlSystemId +
                    ", AccessControlAlarmManager is " + AccessControlAlarmManager);
                return;
            }
            AccessControlAlarmManager.UpdateAlarm(alarmId, update);
        }

        public IAccessControlAlarmManager AccessControlAlarmManager { get; set; }
        public Guid AccessControlSystemId { get; set; }

        /// <summary>
        /// Starting with an empty delegate lets the event be raised even before any handler is
        /// attached.
        /// </summary>
        public event EventHandler<AlarmChangedEventArgs> AlarmChanged = delegate { };

        public bool HasAlarmChangeSubscribers()
        {
            return AlarmChanged != null;
        }

        public void FireAlarmStateChange(Guid alarmId, int state, string stateName, string externalEventId, string externalEventTypeId, string externalSourceId, DateTime timestamp, string @operator)
        {
            // Copying to a local first means the delegate that is checked for null is the same one
            // that gets invoked, even if handlers change on another thread in between.
            var alarmChanged = AlarmChanged;
            if (alarmChanged != null)
            {
                try
                {
                    // Builds one alarm that carries its own update record, which repeats the state
                    // id and name with the timestamp, the operator and a null comment.
                    alarmChanged(this, new AlarmChangedEventArgs(
                        new AccessControlAlarm(alarmId, externalEventId, externalSourceId, externalEventTypeId, state, stateName,
                            new AccessControlAlarmUpdate(timestamp, @operator, state, stateName, null))));
                }
                catch (Exception ex)
                {
                    // An exception from a handler is logged and not rethrown, so a failing
                    // subscriber does not break the code reporting the state change.
                    Log.Error(this, "Error notifying access control plugin. " + ex);
                }
            }
        }
    }
}
