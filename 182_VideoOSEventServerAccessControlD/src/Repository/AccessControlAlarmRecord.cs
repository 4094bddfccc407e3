/*
 * Immutable record of an access control alarm kept in the alarm server, linking the alarm id to
 * the external event id, system, event type and source. State and StateName are optional: the
 * shorter constructor leaves both null, and only the constructors set any property.
 */
using System;

namespace VideoOS.EventServer.AccessControl.Domain.Repository
{
    /// <summary>
    /// Information about access control alarm event stored in alarm server
    /// </summary>
    public class AccessControlAlarmRecord
    {
        public Guid AlarmId { get; private set; }
        public string ExternalEventId { get; private set; }
        public Guid AccessControlSystemId { get; private set; }
        public Guid EventTypeId { get; private set; }
        public Guid SourceId { get; private set; }
        /// <summary>
        /// Nullable, so a record without a state differs from one whose state is 0.
        /// </summary>
        public int? State { get; private set; }
        public string StateName { get; private set; }

        public AccessControlAlarmRecord(Guid alarmId, string externalEventId, Guid accessControlSystemId, Guid eventTypeId, Guid sourceId) : this(alarmId, externalEventId, accessControlSystemId, eventTypeId, sourceId, null, null)
        {
        }

        public AccessControlAlarmRecord(Guid alarmId, string externalEventId, Guid accessControlSystemId, Guid eventTypeId, Guid sourceId, int? state, string stateName)
        {
            AlarmId = alarmId;
            ExternalEventId = externalEventId;
            AccessControlSystemId = accessControlSystemId;
            EventTypeId = eventTypeId;
            SourceId = sourceId;
            State = state;
            StateName = stateName;
        }
    }
}
