/*
 * Hosts the alarm SOAP API as two WCF service hosts through the HostingService base, one
 * authenticated by credentials and one by token. The constructor wires the injected repositories,
 * processors and fetch managers into an AlarmCommandCredentials object for the credentials host.
 * It builds a smaller AlarmCommandToken for the token host, which also receives the alarm service
 * address registered for the master site. The base class gets a certificate repository over the
 * OEM data directory plus web service settings, and reads both hosts through the Hosts override.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using VideoOS.Event.Server.WebService.Alarm;
using VideoOS.EventServer.Alarms.Domain;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Alarms.Infrastructure.Diagnostics;
using VideoOS.EventServer.Common.Cache;
using VideoOS.EventServer.Common.Domain.FetchSession.Common;
using VideoOS.EventServer.Common.Domain.Repository;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Events.Domain.Communication;
using VideoOS.EventServer.Events.Domain.Processor;
using VideoOS.EventServer.Events.Domain.Repository;
using VideoOS.EventServer.Util.Resources;
using VideoOS.Platform;
using VideoOS.ServiceHost.Common;
using VideoOS.ServiceHost.EventServer;
using AlarmFilter = VideoOS.EventServer.Alarms.Domain.AlarmFilter;
using EventFilter = VideoOS.EventServer.Events.Domain.Communication.EventFilter;


namespace VideoOS.Event.Server.WebService
{
    internal sealed class AlarmWebService : HostingService
    {
        private readonly System.ServiceModel.ServiceHost _alarmServiceHostCredentialsSecure;
        private readonly System.ServiceModel.ServiceHost _alarmServiceHostToken;

        protected override string LogSuccessMessage => "Alarm web service started";

        /// <summary>
        /// A new list is built on each read, holding the two hosts created in the constructor.
        /// </summary>
        public override IEnumerable<System.ServiceModel.ServiceHost> Hosts => new List<System.ServiceModel.ServiceHost> { _alarmServiceHostCredentialsSecure, _alarmServiceHostToken };

        public AlarmWebService(
            int alarmPort, ICommunicationServiceHostLog communicationServiceHostLog,
            IAlarmProcessor alarmProcessor, IBaseEventRepository baseEventRepository, IEventLineRepository eventLineRepository,
            IAlarmMessageRepository messageRepository, IAlarmHistoryRepository alarmHistoryRepository, CredentialValidation vmoCredentialValidation,
            VmoTokenValidation tokenValidation, ISessionCacheManager sessionCacheManager, IAlarmStatisticsRepository alarmStatisticsRepository,
            IAlarmRepository alarmRepository, IAlarmAuthorization alarmAuthorization, IAlarmSnapshotsRepository alarmSnapshotsRepository,
            IEventProcessor eventProcessor, IAlarmAuditLogger auditLogger, ILineFetchManager<AlarmFilter> alarmLineFetchManager,
            ILineFetchManager<EventFilter> eventLineFetchManager, IAccessControlRepository accessControlRepository, IAlarmSettingsRepository alarmSettingsRepository,
            IAlarmDefinitionsRepository alarmDefinitionsRepository)
            : base(communicationServiceHostLog,
                new CertificateRepository(OemResources.DataDirectory, new Common.EnvironmentServices.FileService(), communicationServiceHostLog),
                new VideoOS.ServiceHost.EventServer.WebServiceSettings(communicationServiceHostLog))
        {
            // Only the credentials command gets the alarm repositories, authorization, audit
            // logger, settings and performance counters. The token command below works with events
            // and sessions only.
            IAlarmCommandCredentials command = new AlarmCommandCredentials(alarmProcessor, baseEventRepository, eventLineRepository, messageRepository, alarmHistoryRepository, vmoCredentialValidation,
                                                                            sessionCacheManager, alarmStatisticsRepository, alarmRepository, alarmAuthorization, alarmSnapshotsRepository,
                                                                            eventProcessor, auditLogger, alarmLineFetchManager, eventLineFetchManager, accessControlRepository, 
                                                                            new AlarmsPerformanceCounters(), alarmSettingsRepository, new AlarmUpdateValidator(alarmSettingsRepository, alarmDefinitionsRepository),
                                                                            new LogWrapper(nameof(AlarmCommandCredentials)));
            _alarmServiceHostCredentialsSecure = CreateServiceWithCredentials("Central/AlarmService2", "CentralServerActionCommand", command, false);

            // The address is looked up for the master site rather than the current site, so each
            // server uses the alarm service address registered for the master.
            ServerId masterSiteServerId = EnvironmentManager.Instance.MasterSite.ServerId;
            var siteAddresses = VideoOS.Platform.Configuration.Instance.GetRegisteredServiceUriInfo(Common.Services.ServiceTypes.ServiceType_AlarmsService, masterSiteServerId);
            Uri uri = (siteAddresses == null || siteAddresses.Count == 0 || siteAddresses[0].UriArray.Count == 0) ?
                new Uri($"{(ServerHostCreator.HasCertificate ? Uri.UriSchemeHttps : Uri.UriSchemeHttp)}://{Environment.MachineName}:{alarmPort}") :
                new Uri(siteAddresses[0].UriArray[0]);

            // Only the token command receives the resolved URI.
            IAlarmCommandToken tokenCommand = new AlarmCommandToken(uri, baseEventRepository, eventLineRepository,
                                                                    tokenValidation, sessionCacheManager, eventProcessor, eventLineFetchManager, new LogWrapper(nameof(AlarmCommandToken)));
            _alarmServiceHostToken = CreateServiceWithToken("Central/AlarmServiceToken", "CentralAlarmServiceToken", tokenCommand);
        }

        /// <summary>
        /// Returns a fixed prefix whatever the exception is; the exception is not added to the text
        /// here.
        /// </summary>
        protected override string GetLogErrorMessage(Exception error)
        {
            return "Error starting alarm web service: ";
        }
    }
}
