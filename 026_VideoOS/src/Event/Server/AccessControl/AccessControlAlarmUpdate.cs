/*
 * Records one change to an alarm: when it happened, who made it, the resulting state and an
 * optional comment. The constructor sets these once and they are read-only afterwards.
 */
using System;
using VideoOS.Platform.AccessControl.Alarms;

namespace VideoOS.Event.Server.AccessControl
{
    internal class AccessControlAlarmUpdate : IACAlarmUpdate
    {
        public AccessControlAlarmUpdate(DateTime timestamp, string @operator, int? stateId, string stateName, string comment)
        {
            Timestamp = timestamp;
            Operator = @operator;
            StateId = stateId;
            StateName = stateName;
            Comment = comment;
        }

        public DateTime Timestamp { get; private set; }
        public string Operator { get; private set; }
        /// <summary>
        /// Nullable, so an update can carry no state id, while an alarm's own StateId is always
        /// set.
        /// </summary>
        public int? StateId { get; private set; }
        public string StateName { get; private set; }
        public string Comment { get; private set; }

        /// <summary>
        /// A state change made here carries no reason code or data (they stay null).
        /// </summary>
        public string ReasonCode { get; private set; }
        public string ReasonData { get; private set; }
    }
}
