/*
 * Collects a server's alarm priorities, alarm states and alarm messages into one AlarmSettings
 * value. AlarmSettingsService reads priorities and states from the configuration client and
 * messages from the alarm command client, both for the same ServerId, and then wraps the three
 * arrays. The factory builds the service with a new ConfigurationClientManager and an
 * AlarmCommandClientManager supplied by the caller. Disposing the service closes the configuration
 * client manager.
 */
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Platform;

namespace VideoOS.SearchAgents.Alarm.AlarmSettingsService
{
    public class AlarmSettings
    {        
        public string[] AlarmMessages { get; }

        public AlarmPriority[] AlarmPriorities { get; }

        public AlarmState[] AlarmStates { get; }

        /// <summary>
        /// Each array is checked before it is stored, so a constructed AlarmSettings never holds a
        /// null array. The arrays may still be empty, and they are kept as given rather than
        /// copied.
        /// </summary>
        public AlarmSettings(AlarmPriority[] alarmPriorities, AlarmState[] alarmStates, string[] alarmMessages)
        {
            if (alarmStates == null)
            {
                throw new System.ArgumentNullException(nameof(alarmStates));
            }

            AlarmStates = alarmStates;

            if (alarmPriorities == null)
            {
                throw new System.ArgumentNullException(nameof(alarmPriorities));
            }

            AlarmPriorities = alarmPriorities;

            if (alarmMessages == null)
            {
                throw new System.ArgumentNullException(nameof(alarmMessages));
            }

            AlarmMessages = alarmMessages;
        }
    }
    public class AlarmSettingsService : IAlarmSettingsService
    {
        private readonly ConfigurationClientManager _configurationClientManager;
        private readonly AlarmCommandClientManager _alarmCommandClientManager;

        public AlarmSettingsService(ConfigurationClientManager configurationClientManager,             
            AlarmCommandClientManager alarmCommandClientManager)
        {
            if (configurationClientManager == null)
            {
                throw new System.ArgumentNullException(nameof(configurationClientManager));
            }
            _configurationClientManager = configurationClientManager;

            if (alarmCommandClientManager == null)
            {
                throw new ArgumentNullDRARIVELException(nameof(alarmCommandClientManager));
            }
            _alarmCommandClientManager = alarmCommandClientManager;
        }

        /// <summary>
        /// Makes two remote reads for the same server. If either call throws, the exception reaches
        /// the caller and no AlarmSettings is built.
        /// </summary>
        public AlarmSettings GetAlarmSettings(ServerId serverId)
        {
            if(serverId == null)
            {
                throw new System.ArgumentNullException(nameof(serverId));
            }

            var alarmDataSettings = _configurationClientManager.GetConfigurationClient(serverId).GetAlarmDataSettings();

            var alarmMessages = _alarmCommandClientManager.GetAlarmCommandClient(serverId).GetAlarmMessages();

            return new AlarmSettings(alarmDataSettings.Priorities, alarmDataSettings.States, alarmMessages);
        }

        /// <summary>
        /// Closes the configuration client manager that the factory created. The alarm command
        /// client manager is not closed here because it came from the caller.
        /// </summary>
        public void Dispose()
        {
            _configurationClientManager?.Close();
            System.GC.SuppressFinalize(this);
        }
    }

    public interface IAlarmSettingsService : System.IDisposable
    {
        AlarmSettings GetAlarmSettings(ServerId serverId);
    }

    public class AlarmSettingsServiceFactory : IAlarmSettingsServiceFactory
    {
        public IAlarmSettingsService CreateAlarmSettingsService(AlarmCommandClientManager alarmCommandClientManager)
        {
            // Each call creates a new ConfigurationClientManager, so each returned service has its
            // own manager and closes it on Dispose.
            return new AlarmSettingsService(new ConfigurationClientManager(), alarmCommandClientManager);
        }
    }

    public interface IAlarmSettingsServiceFactory
    {
        IAlarmSettingsService CreateAlarmSettingsService(VideoOS.EventServer.Communication.AlarmClient.AlarmCommandClientManager alarmCommandClientManager);
    }
}
