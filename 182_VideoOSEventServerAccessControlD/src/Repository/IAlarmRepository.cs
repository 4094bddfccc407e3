/*
 * Declares asynchronous reads of alarm lines by id or by source, reads of an alarm's update
 * history, and an alarm update.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Alarms.Domain.Dto;

namespace VideoOS.EventServer.AccessControl.Domain.Repository
{
    public interface IAlarmRepository
    {
        Task<AlarmLine> GetAlarmByIdAsync(Guid id);
        Task<IEnumerable<AlarmLine>> GetAlarmBySourceAsync(Guid id);
        /// <summary>
        /// The state, priority, comment and assignee are all optional and default to null; the
        /// result is reported as a bool.
        /// </summary>
        Task<bool> UpdateAlarm(Guid alarmId,
            Guid? state = null,
            Guid? priority = null,
            string comment = null,
            string assignedTo = null);

        Task<IEnumerable<AlarmUpdate>> GetAlarmHistory(Guid id);
    }
}
