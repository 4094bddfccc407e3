using System;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.Event.PlatformPlugin.Loggers
{
    /// <summary>
    /// Audit log for alarm and event viewing and printing. LogViewAlarmListStart and
    /// LogViewEventListStart share the single LogViewAlarmListStop, as no separate stop for event
    /// lists is declared.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Check this after a log call, since the log methods return void and report no failure
        /// themselves.
        /// </summary>
        string LastError { get; }
        /// <summary>
        /// Log Alarm Print actions to the log server
        /// </summary>
        /// <param name="alarmId">Alarm Id received in an alarm or alarm query</param>
        void LogPrintAlarm(Guid id, int alarmId);

        /// <summary>
        /// Log Alarm View actions to the log server
        /// </summary>
        /// <param name="alarmId">Desired Alarm Id</param>
        void LogViewAlarm(Guid id, int alarmId);

        /// <summary>
        /// Start log for viewing alarms using the filter.
        /// </summary>
        /// <param name="alarmFilter">Filter defining which types of Alarms to log</param>
        void LogViewAlarmListStart(AlarmFilter alarmFilter);

        /// <summary>
        /// Start log for viewing Events using the filter.
        /// </summary>
        /// <param name="eventFilter">Filter defining which types of Events to log</param>
        void LogViewEventListStart(EventFilter eventFilter);

        /// <summary>
        /// Stop logging of alarm viewing.
        /// </summary>
        void LogViewAlarmListStop();
        /// <summary>
        /// Prepares the logger for use by the log methods.
        /// </summary>
        void Initialize();
    }
}
