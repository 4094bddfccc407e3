/*
 * Holds an alarm manager and an access control system id, and lets callers check for alarm change
 * subscribers and raise an alarm state change.
 */
using System;
using VideoOS.Platform.AccessControl.Alarms;

namespace VideoOS.Event.Server.AccessControl
{
    internal interface IAccessControlAlarmRepository
    {
        IAccessControlAlarmManager AccessControlAlarmManager { get; set; }
        Guid AccessControlSystemId { get; set; }

        bool HasAlarmChangeSubscribers();
        void FireAlarmStateChange(Guid alarmId, int state, string stateName, string externalEventId, string externalEventTypeId, string externalSourceId,
            DateTime timestamp, string @operator);
    }
}
