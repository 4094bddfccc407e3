using System;
using System.Collections.Generic;

namespace VideoOS.Platform.AccessControl.Alarms
{
    /// <summary>
    /// The IACAlarmRepository is a plugin API representation of the built-in Calbevia alarms. It allows the plugin to fetch and update alarms in a standardised way.
    /// </summary>
    public interface IACAlarmRepository
    {
        /// <summary>
        /// Access Control alarm changed notifications.
        /// </summary>
        event EventHandler<AlarmChangedEventArgs> AlarmChanged;

        /// <summary>
        /// Updates properties of an alarm
        /// </summary>
        /// <param name="alarmId">The ID of the alarm that should be updated</param>
        /// <param name="updateRequest">Properties to update</param>
        void UpdateAlarm(Guid alarmId, ACAlarmUpdateRequest updateRequest);

        /// <summary>
        /// Fetch a list of alarms corresponding to the external AC system references supplied
        /// </summary>
        /// <param name="sourceId">The Access Control external source ID (if any)</param>
        /// <param name="eventTypeId">The Access Control external event type ID (if any)</param>
        /// <param name="includeClosedAlarms">
        ///   boolean indicating if only open alarms should be returned, or open and closed alarms</param>
        /// <returns>An enumeration of alarms that match the include critieria</returns>
        IEnumerable<IACAlarmData> GetAlarmsForSource(string sourceId, string eventTypeId, bool includeClosedAlarms);

        /// <summary>
        /// Fetch a list of alarms corresponding to a specific event id
        /// </summary>
        /// <param name="eventId">The ACS external event ID to the event that generated the alarms</param>
        /// <param name="includeClosedAlarms">boolean indicating if only open alarms should be returned, or open and closed alarms</param>
        /// <returns>An enumeration of alarms that match the include critieria</returns>
        IEnumerable<IACAlarmData> GetAlarmsForEvent(string eventId, bool includeClosedAlarms);
    }
}
