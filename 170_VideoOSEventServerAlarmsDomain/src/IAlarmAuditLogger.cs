using System;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Alarms.Domain
{
    /// <summary>
    /// Audit logging interface for alarm actions.
    /// </summary>
    public interface IAlarmAuditLogger
    {
        /// <summary>
        /// Logs an edit to the alarm's comment
        /// </summary>
        /// <param name="userIds">User performing the operation</param>
        /// <param name="id">Id of the alarm</param>
        /// <param name="alarmId">Id of the alarm as integer</param>
        /// <param name="comment">The new comment</param>
        void LogEditAlarmComment(IUser[] userIds, Guid id, int alarmId, string comment);

        /// <summary>
        /// Logs a state change on a specific alarm
        /// </summary>
        /// <param name="userIds">User performing the operation</param>
        /// <param name="id">Id of the alarm</param>
        /// <param name="alarmId">Id of the alarm as integer</param>
        /// <param name="state">Id of the new state</param>
        void LogEditAlarmState(IUser[] userIds, Guid id, int alarmId, int state);

        /// <summary>
        /// Logs a priority change on a specific alarm
        /// </summary>
        /// <param name="userIds">User performing the operation</param>
        /// <param name="id">Id of the alarm</param>
        /// <param name="alarmId">Id of the alarm as integer</param>
        /// <param name="priority">Id of the new priority</param>
        void LogEditAlarmPriority(IUser[] userIds, Guid id, int alarmId, int priority);

        /// <summary>
        /// Logs an assignment change on a specific alarm
        /// </summary>
        /// <param name="userIds">User performing the operation</param>
        /// <param name="id">Id of the alarm</param>
        /// <param name="alarmId">Id of the alarm as integer</param>
        /// <param name="assignedTo">Whom the alarm was assigned to</param>
        void LogEditAlarmAssignedTo(IUser[] userIds, Guid id, int alarmId, string assignedTo);

        /// <summary>
        /// Logs an the change of category for an alarm
        /// </summary>
        /// <param name="userIds">User performing the operation</param>
        /// <param name="id">Id of the alarm</param>
        /// <param name="alarmId">Id of the alarm as integer</param>
        /// <param name="category">alarm category</param>
        void LogEditAlarmCategory(IUser[] userIds, Guid id, int alarmId, string category);

        /// <summary>
        /// Logs an acknowledge operation on a specific alarm
        /// </summary>
        /// <param name="userIds">User performing the operation</param>
        /// <param name="id">Id of the alarm</param>
        /// <param name="alarmId">Id of the alarm as integer</param>
        void LogAcknowledgeAlarm(IUser[] userIds, Guid id, int alarmId);
    }
}
