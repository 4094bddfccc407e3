using System;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Alarms.Domain.Repository
{
    /// <summary>
    /// Interface to hold auto-close alarm functions
    /// </summary>
    public interface IAlarmAutoCloseHandler
    {
        /// <summary>
        /// Autocloses an alarm
        /// </summary>
        /// <param name="objectId">Source object Id</param>
        /// <param name="alarmDefinitionId">The alarm definition id.</param>
        /// <param name="messageId">Close event message Id</param>
        /// <param name="reason">the reason for closing this alarm</param>
        /// <param name="timestamp">The timestamp of the message the auto-close alarm was based on</param>
        Tuple<UpdatedAlarmLine, AlarmStatisticUpdate> AutoCloseAlarm(Guid objectId, Guid alarmDefinitionId, Guid messageId, string reason, DateTime timestamp);
    }
}
