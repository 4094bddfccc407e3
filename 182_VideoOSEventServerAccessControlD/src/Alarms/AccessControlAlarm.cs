/*
 * Holds one access control alarm for the IACAlarm contract: the constructor copies its arguments
 * into properties with private setters, so nothing shown changes them afterwards.
 */
using System;

using VideoOS.Platform.AccessControl.Alarms;

namespace VideoOS.EventServer.AccessControl.Domain.Alarms
{
    public class AccessControlAlarm : IACAlarm
    {
        /// <summary>
        /// Argument order differs from AccessControlAlarmData's constructor: here the source id
        /// comes before the event type id, so positional string arguments are not interchangeable
        /// between the two.
        /// </summary>
        public AccessControlAlarm(Guid id, string externalEventId, string externalSourceId, string externalEventTypeId, int stateId, string stateName, IACAlarmUpdate update)
        {
            Id = id;
            StateId = stateId;
            StateName = stateName;
            ExternalEventId = externalEventId;
            ExternalSourceId = externalSourceId;
            ExternalEventTypeId = externalEventTypeId;
            Update = update;
        }

        public Guid Id { get; private set; }
        public int StateId { get; private set; }
        public string StateName { get; private set; }
        public string ExternalEventId { get; private set; }

        public string ExternalSourceId { get; private set; }

        public string ExternalEventTypeId { get; private set; }

        public IACAlarmUpdate Update { get; private set; }
    }
}
