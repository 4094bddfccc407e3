/*
 * Declares the main alarm store: paged filtered reads, lookup by id, reads that include related
 * hardware, single and bulk updates, auto-close and add. Most calls carry the users array plus the
 * isVmsAdmin and isServiceUser flags. AutoCloseAlarm and Add take none of these, and GetHeader
 * takes only users.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.Common.UserAuthentication;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Alarms.Domain.Repository
{
    public interface IAlarmRepository
    {
        Task<AlarmLine[]> GetAlarmsAsync(int from, int maxCount, AlarmFilter filter, IUser[] users, bool isVmsAdmin, bool isServiceUser);
        Task<Alarm> GetAlarmByIdAsync(Guid id, IUser[] users, bool isVmsAdmin, bool isServiceUser);
        AlarmLine[] GetAlarmsWithRelatedHardware(int from, int maxCount, AlarmSearchCriteria[] filter, IUser[] users, bool isVmsAdmin, bool isServiceUser);
        void UpdateAlarm(Guid id, KeyValuePair<string, string>[] updates, string author, IUser[] users, bool isVmsAdmin, bool isServiceUser);
        /// <summary>
        /// Besides the explicit field values, this overload takes an Action&lt;int&gt; callback
        /// named for audit logging, which the implementation invokes.
        /// </summary>
        void UpdateAlarm(Guid id, string text, int state, int priority, DateTime time, string assignedTo, string author, Action<int> auditLogFunc, IUser[] users, bool isVmsAdmin, bool isServiceUser);
        /// <summary>
        /// Applies one old-to-new state change to every id in objectIds, using a shared close
        /// reason, time, assignee and author.
        /// </summary>
        void UpdateMultipleAlarmsState(Guid[] objectIds, int oldState, int newState, string closeReason, DateTime time, string assignedTo, string author, IUser[] users, bool isVmsAdmin, bool isServiceUser);
        void AutoCloseAlarm(Guid sourceId, Guid alarmDefinitionId, Guid openingMsgId, string reason);
        void Add(Alarm alarm, BaseEvent baseEvent);
        EventHeader GetHeader(Guid id, IUser[] users);
    }
}
