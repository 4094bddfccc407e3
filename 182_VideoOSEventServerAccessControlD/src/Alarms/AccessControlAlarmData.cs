using System;
using System.Linq;

using VideoOS.Platform.AccessControl.Alarms;

namespace VideoOS.EventServer.AccessControl.Domain.Alarms
{
    /// <summary>
    /// Alarm data kept for an access control event; values are set only through the constructor.
    /// </summary>
    public class AccessControlAlarmData : IACAlarmData
    {
        /// <summary>
        /// Source and event type ids come in the opposite order to AccessControlAlarm's
        /// constructor, so callers passing them positionally must keep this order.
        /// </summary>
        public AccessControlAlarmData(Guid id, string externalEventId, string externalEventTypeId, string externalSourceId, int stateId, string stateName)
        {
            Id = id;
            ExternalEventId = externalEventId;
            ExternalEventTypeId = externalEventTypeId;
            ExternalSourceId = externalSourceId;
            StateId = stateId;
            StateName = stateName;
        }

        /// <summary>
        /// Id. Never change once established.
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// Id of the access control event this alarm represents.
        /// </summary>
        public string ExternalEventId { get; private set; }

        /// <summary>
        /// Id of the access control event type.
        /// </summary>
        public string ExternalEventTypeId { get; private set; }

        /// <summary>
        /// Id of the access control door/source this alarm represents.
        /// </summary>
        public string ExternalSourceId { get; private set; }

        /// <summary>
        /// Id of the state. Can be updated when states are sent from the access control system.
        /// </summary>
        public int StateId { get; private set; }

        /// <summary>
        /// Name of the state. Can be updated when states are sent from the access control system.
        /// </summary>
        public string StateName { get; private set; }
    }
}
