/*
 * Builds an alarm settings service from a new configuration client manager and the caller's alarm
 * command client manager.
 */
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.EventServer.Communication.Configuration;

namespace VideoOS.SearchAgents.AlarmsAgent.AlarmSettingsService
{
    public class AlarmSettingsServiceFactory: IAlarmSettingsServiceFactory
    {
        public IAlarmSettingsService CreateAlarmSettingsService(AlarmCommandClientManager alarmCommandClientManager)
        {
            // Created anew on each call; disposing the returned service closes this manager but
            // not the passed-in alarm command client manager.
            var configurationClientManager = new ConfigurationClientManager();
            var alarmSettingService = new AlarmSettingsService(configurationClientManager, alarmCommandClientManager);
            return alarmSettingService;
        }
    }
}
