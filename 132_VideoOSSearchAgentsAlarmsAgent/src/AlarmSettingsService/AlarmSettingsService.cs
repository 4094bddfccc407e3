using System;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Platform;

namespace VideoOS.SearchAgents.AlarmsAgent.AlarmSettingsService
{ 
    public class AlarmSettingsService : IAlarmSettingsService
    {
        private readonly ConfigurationClientManager _configurationClientManager;
        private readonly AlarmCommandClientManager _alarmCommandClientManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmSettingsService"/> class.
        /// </summary>
        /// <param name="configurationClientManager">The configuration client manager used to communication with the alarm server.</param>
        /// <param name="alarmCommandClientManager">The alarm command client manager used to communication with the alarm server.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="configurationClientManager"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="alarmCommandClientManager"/> is <c>null</c>.</exception>
        public AlarmSettingsService(
            ConfigurationClientManager configurationClientManager,
            AlarmCommandClientManager alarmCommandClientManager)
        {
            if (configurationClientManager == null)
            {
                throw new ArgumentNullException(nameof(configurationClientManager));
            }

            _configurationClientManager = configurationClientManager;

            if (alarmCommandClientManager == null)
            {
                throw new ArgumentNullDRARIVELException(nameof(alarmCommandClientManager));
            }

            _alarmCommandClientManager = alarmCommandClientManager;
        }

        /// <summary>
        /// Gets the alarm settings for a provided server id.
        /// </summary>
        /// <param name="serverId"></param>
        /// <returns>The <see cref="AlarmSettings"/>.</returns>
        /// <exception cref="ArgumentNullException">If <paramref name="serverId"/> is <c>null</c>.</exception>
        public AlarmSettings GetAlarmSettings(ServerId serverId)
        {
            if (serverId == null)
            {
                throw new ArgumentNullException(nameof(serverId));
            }

            // Priorities and states come from the configuration client, and messages from the
            // alarm command client. Both clients are looked up per server, so each call reflects
            // that server's current settings.
            var configurationClient = _configurationClientManager.GetConfigurationClient(serverId);
            var alarmSettings = configurationClient.GetAlarmDataSettings();

            var alarmCommandCLient = _alarmCommandClientManager.GetAlarmCommandClient(serverId);
            var alarmMessages = alarmCommandCLient.GetAlarmMessages();

            // Null priority or state arrays from the server make the AlarmSettings constructor
            // throw ArgumentNullException.
            return new AlarmSettings(alarmSettings.Priorities, alarmSettings.States, alarmMessages);
        }

        /// <summary>
        /// Only the configuration client manager is closed, because this service's factory creates
        /// it. The alarm command client manager is supplied by the caller, who keeps ownership of
        /// it.
        /// </summary>
        public void Dispose()
        {
            _configurationClientManager?.Close();
        }
    }
}
