/*
 * Hosts the configuration SOAP API as three WCF service hosts through the HostingService base. Two
 * are configuration services, one token-authenticated and one credentials-authenticated, and the
 * third is a token-authenticated alarm security service. A single ConfigurationCommand built from
 * the injected managers backs both configuration front ends, so token and credential callers reach
 * the same managers and session cache. The alarm service address of the master site is resolved
 * once and passed to the token front end and to the alarm security proxy.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using VideoOS.Event.Server.WebService.Configuration;
using VideoOS.EventServer.Alarms.Configuration.SoapApi;
using VideoOS.EventServer.Alarms.Domain.AlarmDisables;
using VideoOS.EventServer.Alarms.Domain.AlarmSettings;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Alarms.Domain.PropertyUpdate;
using VideoOS.EventServer.Alarms.Domain.Sound;
using VideoOS.EventServer.Alarms.Security.SoapApi;
using VideoOS.EventServer.Common.Cache;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Common.SoapApi.Configuration;
using VideoOS.EventServer.Events.Domain.Retention;
using VideoOS.EventServer.Util.Resources;
using VideoOS.Platform;
using VideoOS.ServiceHost.Common;
using VideoOS.ServiceHost.EventServer;
using IHeartbeatDataHandler = VideoOS.EventServer.Common.SoapApi.Configuration.IHeartbeatDataHandler;
using IAlarmSecurityToken = VideoOS.EventServer.Alarms.Security.SoapApi.IAlarmSecurityToken;

namespace VideoOS.Event.Server.WebService
{
    internal sealed class ConfigurationWebService : HostingService
    {
        private readonly System.ServiceModel.ServiceHost _configurationServiceHostToken;
        private readonly System.ServiceModel.ServiceHost _configurationServiceHostCredentials;
        private readonly System.ServiceModel.ServiceHost _alarmServiceHostToken;

        protected override string LogSuccessMessage => "Configuration web service started.";
        /// <summary>
        /// A new list is built on each read. The base class reads the three hosts created in the
        /// constructor through this override.
        /// </summary>
        public override IEnumerable<System.ServiceModel.ServiceHost> Hosts => new List<System.ServiceModel.ServiceHost> { _configurationServiceHostCredentials, _configurationServiceHostToken, _alarmServiceHostToken };

        public ConfigurationWebService(
            int alarmPort, ICommunicationServiceHostLog communicationServiceHostLog, AlarmDataSettingsManager alarmDataSettingsManager,
            VmoCredentialValidation vmoCredentialValidation, VmoTokenValidation tokenValidation, AlarmConfigurationManager alarmConfigurationManager,
            VideoOS.EventServer.Alarms.Domain.PropertyUpdate.PropertyManager alarmPropertyManager, ISessionCacheManager sessionCacheManager, IEnumerable<IHeartbeatDataHandler> heartbeatDataHandlers,
            IEventRetentionManager eventRetentionManager, IEventRetentionConfig eventRetentionConfig, ISoundManager soundManager,
            IAlarmConfigurationSettingsService eventServerConfig, IDisableAlarmManager disableAlarmManager, ISuppressAlarmManager suppressAlarmManager,
            ItemRepository itemStatus, IPermissionManager permissionManager, IAlarmAuthorization alarmAuthorization,
            IConfigFilterManager configFilterManager)
            : base(communicationServiceHostLog,
                new CertificateRepository(OemResources.DataDirectory, new Common.EnvironmentServices.FileService(), communicationServiceHostLog),
                new VideoOS.ServiceHost.EventServer.WebServiceSettings(communicationServiceHostLog))
        {
            // Uses the same master-site lookup as the alarm web service. With no registered
            // address, or an empty first entry, it builds a local URI on alarmPort, using https
            // when a certificate exists and http otherwise.
            ServerId masterSiteServerId = EnvironmentManager.Instance.MasterSite.ServerId;
            var siteAddresses = VideoOS.Platform.Configuration.Instance.GetRegisteredServiceUriInfo(Common.Services.ServiceTypes.ServiceType_AlarmsService, masterSiteServerId);
            Uri uri = (siteAddresses == null || siteAddresses.Count == 0 || siteAddresses[0].UriArray.Count == 0) ?
                new Uri($"{(ServerHostCreator.HasCertificate ? Uri.UriSchemeHttps : Uri.UriSchemeHttp)}://{Environment.MachineName}:{alarmPort}") :
                new Uri(siteAddresses[0].UriArray[0]);

            // Both configuration front ends wrap this one instance, so callers over token or
            // credentials reach the same retention, sound, disable, permission and filter
            // managers.
            var configurationCommand = new ConfigurationCommand(sessionCacheManager, heartbeatDataHandlers, eventRetentionManager, eventRetentionConfig, soundManager, 
                                                                disableAlarmManager, itemStatus, new LogWrapper(nameof(ConfigurationCommand)), permissionManager, 
                                                                alarmAuthorization, configFilterManager);
            IConfigurationCommandToken tokenConfigurationCommand = new ConfigurationCommandToken(uri, tokenValidation, sessionCacheManager, configurationCommand);
            // Alarm configuration calls are added only to the credentials front end, through
            // AlarmConfigurationCommand with its definitions, disable, suppression, data settings
            // and property managers. The token front end receives the URI instead.
            IConfigurationCommandCredentials credentialConfigurationCommand = new ConfigurationCommandCredentials(vmoCredentialValidation, sessionCacheManager, configurationCommand,
                new AlarmConfigurationCommand(alarmConfigurationManager, alarmAuthorization, disableAlarmManager, suppressAlarmManager, alarmDataSettingsManager, alarmPropertyManager, eventServerConfig));
            _configurationServiceHostToken = CreateServiceWithToken<IConfigurationCommandToken>("Central/ConfigurationServiceToken", "ConfigurationTokenServiceCredentials", tokenConfigurationCommand);
            _configurationServiceHostCredentials = CreateServiceWithCredentials("Central/ConfigurationServiceCredentials", "ConfigurationServiceCredentials",
                                                                                credentialConfigurationCommand, false);

            // The proxy receives the resolved alarm service URI and is exposed through its own
            // token host.
            IAlarmSecurityToken alarmSecurityToken = new AlarmSecurityTokenProxy(uri);
            _alarmServiceHostToken = CreateServiceWithToken("Central/AlarmSecurityServiceToken", "CentralServerTokenAlarmSecurity", alarmSecurityToken);
        }

        /// <summary>
        /// Returns a fixed prefix whatever the exception is.
        /// </summary>
        protected override string GetLogErrorMessage(Exception error)
        {
            return "Error starting configuration web service: ";
        }
    }
}
