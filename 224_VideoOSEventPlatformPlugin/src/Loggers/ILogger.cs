using System;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.Event.PlatformPlugin.Loggers
{
    /// <summary>
    /// Interface for the logger
    /// </summary>
    internal interface ILogger
    {
        /// <summary>
        /// Log that an alarm is viewed in the client
        /// </summary>
        /// <param name="id">The ID (that came from the alarm itself) of the alarm</param>
        /// <param name="alarmId">The alarm ID from d_log_xalarm table</param>
        void LogViewAlarm(Guid id, int alarmId);
        /// <summary>
        /// Log that an alarm is printed in the client
        /// </summary>
        /// <param name="id">The ID (that came from the alarm itself) of the alarm</param>
        /// <param name="alarmId">The alarm ID from d_log_xalarm table</param>
        void LogPrintAlarm(Guid id, int alarmId);
        /// <summary>
        /// Log that the user has opened the alarm list view
        /// </summary>
        /// <param name="alarmFilter">Filters and sorting for the alarm list</param>
        void LogViewAlarmListStart(AlarmFilter alarmFilter);
        /// <summary>
        /// Log that the user has opened the event list view
        /// </summary>
        /// <param name="eventFilter">Filters and sorting for the event list</param>
        void LogViewEventListStart(EventFilter eventFilter);
        /// <summary>
        /// Log that the user has stop viewing the alarm list view
        /// </summary>
        void LogViewAlarmListStop();
        /// <summary>
        /// Initialize the logger. Used for creation of the log connection.
        /// </summary>
        void Initialize();
        /// <summary>
        /// Gets the last error that did occur.
        /// </summary>
        /// <value>The last error.</value>
        String LastError { get; }
    }
}
