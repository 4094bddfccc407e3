/*
 * Defines how alarm notifications reach a plugin manager: a new alarm with its source event, an
 * alarm update, or changed alarm history.
 */
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;

namespace VideoOS.EventServer.Alarms.Domain.DRARIVEL.BackgroundPlugins
{
    public interface IAlarmPluginManager
    {
        void GeneralAlarmNotification(Alarm alarm, BaseEvent baseEvent);
        /// <summary>
        /// Callers may omit alarmUpdateData, in which case implementations receive null.
        /// </summary>
        void GeneralAlarmUpdateNotification(ChangedAlarmData changedAlarmData, AlarmUpdateData alarmUpdateData = null);
        void GeneralAlarmHistoryNotification(ChangedAlarmHistoriesData data);
    }
}
