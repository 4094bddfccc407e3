/*
 * Declares queries that return an access control system's alarms, either for an event or for a
 * source and event type, optionally with closed alarms, and an update applied to one alarm by its
 * id.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.AccessControl.Alarms;

namespace VideoOS.Event.Server.AccessControl
{
    internal interface IAccessControlAlarmManager
    {
        IEnumerable<IACAlarmData> GetAlarmsForEvent(Guid accessControlSystemId, string eventId, bool includeClosedAlarms);
        IEnumerable<IACAlarmData> GetAlarmsForSource(Guid accessControlSystemId, string sourceId, string eventTypeId, bool includeClosedAlarms);
        void UpdateAlarm(Guid alarmId, ACAlarmUpdateRequest update);
    }
}
