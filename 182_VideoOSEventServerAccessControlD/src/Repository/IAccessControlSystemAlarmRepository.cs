/*
 * Extends the platform's alarm repository contract with the alarm manager and system id that an
 * implementation needs before it can serve queries. It also adds a way to push alarm state changes
 * to subscribers.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.AccessControl.Alarms;

namespace VideoOS.EventServer.AccessControl.Domain.Repository
{
    public interface IAccessControlSystemAlarmRepository : IACAlarmRepository
    {
        IAccessControlAlarmManager AccessControlAlarmManager { get; set; }
        Guid AccessControlSystemId { get; set; }

        bool HasAlarmChangeSubscribers();

        /// <summary>
        /// Takes raw fields rather than an alarm object; the implementation builds the alarm and
        /// its update from them.
        /// </summary>
        void FireAlarmStateChange(Guid alarmId,
            int state,
            string stateName,
            string externalEventId,
            string externalEventTypeId,
            string externalSourceId,
            DateTime timestamp,
            string @operator,
            string reasonCode,
            string reasonData,
            IEnumerable<KeyValuePair<string, string>> updates);
    }
}
