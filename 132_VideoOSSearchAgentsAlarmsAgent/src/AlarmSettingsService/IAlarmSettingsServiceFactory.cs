/*
 * Contract for creating an alarm settings service around a caller-supplied alarm command client
 * manager.
 */
using VideoOS.EventServer.Communication.AlarmClient;

namespace VideoOS.SearchAgents.AlarmsAgent.AlarmSettingsService
{
    public interface IAlarmSettingsServiceFactory
    {
        IAlarmSettingsService CreateAlarmSettingsService(AlarmCommandClientManager alarmCommandClientManager);
    }
}
