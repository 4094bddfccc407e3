/*
 * Audit logging contract covering printing or viewing an alarm and starting or stopping alarm and
 * event list views, plus Initialize and the last error text.
 */
using System;
using System.Diagnostics.Eventing;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Logger
{
    public interface IAuditLogger
    {
        string LastError { get; }
        void LogPrintAlarm(Guid id, int alarmId);
        void LogViewAlarm(Guid id, int alarmId);
        void LogViewAlarmListStart(AlarmFilter alarmFilter);
        void LogViewEventListStart(EventFilter eventFilter);
        void LogViewAlarmListStop();

        void Initialize();
    }
}
