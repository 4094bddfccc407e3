/*
 * Holds one access control alarm as a fixed record: the constructor sets all six values once, and
 * the private setters keep them from changing afterwards, so callers can only read them through
 * IACAlarmData.
 */
using System;
using VideoOS.Platform.AccessControl.Alarms;

namespace VideoOS.Event.Server.AccessControl
{
    internal class AccessControlAlarmData : IACAlarmData
    {
        public AccessControlAlarmData(Guid id, string externalEventId, string externalEventTypeId, string externalSourceId, int stateId, string stateName)
        {
            Id = id;
            ExternalEventId = externalEventId;
            ExternalEventTypeId = externalEventTypeId;
            ExternalSourceId = externalSourceId;
            StateId = stateId;
            StateName = stateName;
        }

        public Guid Id { get; private set; }
        public string ExternalEventId { get; private set; }
        public string ExternalEventTypeId { get; private set; }
        public string ExternalSourceId { get; private set; }
        /// <summary>
        /// A plain int here, unlike the nullable StateId on AccessControlAlarmUpdate, so an alarm
        /// always has a state number.
        /// </summary>
        public int StateId { get; private set; }
        public string StateName { get; private set; }
    }
}
