using System;
using System.Collections.Generic;
using VideoOS.Platform.AccessControl.Alarms;

namespace VideoOS.EventServer.AccessControl.Domain
{
    /// <summary>
    /// The <see cref="IAccessControlAlarmManager"/> interface handles alarms from the access control system integrations.
    /// </summary>
    public interface IAccessControlAlarmManager
    {
        /// <summary>
        /// Gets the alarms that refer to a certain access control event identified by it's external id delivered by the integration.
        /// </summary>
        /// <param name="accessControlSystemId">The id of the integrated access control system.</param>
        /// <param name="eventId">The external id of the access control event for which to list alarms.</param>
        /// <param name="includeClosedAlarms">True to include closed alarms, otherwise false. Setting it to true should only be used when troubleshooting or diagnosing.</param>
        /// <returns>A collection of alarms.</returns>
        IEnumerable<IACAlarmData> GetAlarmsForEvent(Guid accessControlSystemId, string eventId, bool includeClosedAlarms);

        /// <summary>
        /// Gets the alarms that refer to a certain access control source identified by it's external id delivered by the integration.
        /// </summary>
        /// <param name="accessControlSystemId">The id of the integrated access control system.</param>
        /// <param name="sourceId">The external id of the access control source to for which to list alarms.</param>
        /// <param name="eventTypeId">The external id of the access control event type of the alarms to retrieve.</param>
        /// <param name="includeClosedAlarms">True to include closed alarms, otherwise false. Setting it to true should only be used when troubleshooting or diagnosing.</param>
        /// <returns>A collection of alarms.</returns>
        IEnumerable<IACAlarmData> GetAlarmsForSource(Guid accessControlSystemId, string sourceId, string eventTypeId, bool includeClosedAlarms);

        /// <summary>
        /// Updates the alarm
        /// </summary>
        /// <param name="alarmId">The External id of the alarm</param>
        /// <param name="update">Updated notes</param>
        void UpdateAlarm(Guid alarmId, ACAlarmUpdateRequest update);
    }
}
