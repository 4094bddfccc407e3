using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;

namespace VideoOS.EventServer.Alarms.Domain.DRARIVEL.BackgroundPlugins
{
    /// <summary>
    /// Helper that contains methods that are commonly repeated for notifying collections of
    /// background plugin listeners
    /// </summary>
    public interface IAlarmChangeNotifier
    {
        /// <summary>
        /// Triggers the OnGeneralAlarmChange event
        /// </summary>
        void GeneralAlarmNotification(Alarm alarm, BaseEvent baseEvent);

        /// <summary>
        /// New notification that notifies specified changes depending on the passed alarmUpdateData
        /// </summary>
        /// <param name="changedAlarmData">Simplified object by Alarm.</param>
        /// <param name="alarmUpdateData">Encapsulated object by changedAlarmData and is needed to support V2 interface.</param>
        void GeneralAlarmUpdateNotification(ChangedAlarmData changedAlarmData, AlarmUpdateData alarmUpdateData = null);

        /// <summary>
        /// Trigger the OnGeneralAlarmUpdate with detailed changes
        /// </summary>
        /// <param name="changedAlarmData">Simplified object by Alarm.</param>
        void GeneralAlarmUpdateNotification(ChangedAlarmDataDetailed changedAlarmData);

        /// <summary>
        /// Triggers th OnGeneralAlarmHistory event
        /// </summary>
        /// <param name="data">Information about the history object to send to plugins.</param>
        void GeneralAlarmHistoryNotification(ChangedAlarmHistoriesData data);

    }
}
