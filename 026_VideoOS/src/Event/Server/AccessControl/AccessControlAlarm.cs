using System;
using VideoOS.Platform.AccessControl.Alarms;

namespace VideoOS.Event.Server.AccessControl
{
    // Assigned properties associated with one or more alarms.
    internal class AccessControlAlarm : IACAlarm
    {
        /// <summary>
        /// All values are fixed at construction; the properties have private setters only.
        /// </summary>
        public AccessControlAlarm(Guid id, string externalEventId, string externalSourceId, string externalEventTypeId,
            int stateId, string stateName, IACAlarmUpdate update)
        {
            Id = id;
            StateId = stateId;
            StateName = stateName;
            ExternalEventId = externalEventId;
            ExternalSourceId = externalSourceId;
            ExternalEventTypeId = externalEventTypeId;
            Update = update;
        }

        /// <summary>
        /// VMS id for the alarm.
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// The id for the alarm state.
        /// </summary>
        public int StateId { get; private set; }

        /// <summary>
        /// The name of the alarm state.
        /// </summary>
        public string StateName { get; private set; }

        /// <summary>
        /// Access control system event id.
        /// </summary>
        public string ExternalEventId { get; private set; }

        /// <summary>
        /// Access control system id for the source of the access control event.
        /// </summary>
        public string ExternalSourceId { get; private set; }

        /// <summary>
        /// Access control system id for the event type.
        /// </summary>
        public string ExternalEventTypeId { get; private set; }

        /// <summary>
        /// Gets the interface to update properties of the alarm.
        /// </summary>
        public IACAlarmUpdate Update { get; private set; }
    }
}
