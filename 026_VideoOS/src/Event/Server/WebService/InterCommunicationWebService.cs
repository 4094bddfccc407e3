/*
 * Hosts the server-to-server interface as three WCF service hosts through the HostingService base,
 * all backed by one InterCommunicationCommand instance. That instance is exposed over a host
 * secured by X.509 certificates and over two token-authenticated hosts, one per token contract.
 * Because a single object serves all three hosts, calls on any of them reach the same dependencies
 * and session cache. The success message is empty, unlike the other web services.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using Microsoft.Extensions.Logging;
using VideoOS.Event.Server.WebService.InterCommunication;
using VideoOS.EventServer.Alarms.Infrastructure.Config;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Authorization;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Configuration;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Maps.Domain.Repository;
using VideoOS.EventServer.Reporting;
using VideoOS.EventServer.Util.Resources;
using VideoOS.EventServer.Utils;
using VideoOS.ServiceHost.Common;
using VideoOS.ServiceHost.EventServer;

namespace VideoOS.Event.Server.WebService
{
    internal sealed class InterCommunicationWebService : HostingService
    {    
        private readonly System.ServiceModel.ServiceHost _interCommunicationServiceHost;
        private readonly System.ServiceModel.ServiceHost _interCommunicationTokenServiceHost;
        private readonly System.ServiceModel.ServiceHost _configurationReloadServiceHost;

        protected override string LogSuccessMessage => string.Empty;

        public override IEnumerable<System.ServiceModel.ServiceHost> Hosts => new List<System.ServiceModel.ServiceHost>() { _interCommunicationServiceHost, _interCommunicationTokenServiceHost, _configurationReloadServiceHost };

        public InterCommunicationWebService(
            ICommunicationServiceHostLog communicationServiceHostLog,  IVisualElementStatusCalculator visualElementStatusCalculator, ReportRetriever reportRetriever, 
            NoValidation noValidation, VmoTokenValidation vmoTokenValidation, ConfigurationSettingsService config, AlarmConfigurationSettingsService alarmConfigurationSettingsService,
            ISessionCacheManager sessionCacheManager, IModuleAuthorization moduleAuthorization, ILogger logger)
          : base(communicationServiceHostLog, new CertificateRepository(OemResources.DataDirectory, new Common.EnvironmentServices.FileService(), communicationServiceHostLog),
                 new VideoOS.ServiceHost.EventServer.WebServiceSettings(communicationServiceHostLog))
        {
            // The casts choose which contract each token host exposes from the same object.
            var commandToken = new InterCommunicationCommand(visualElementStatusCalculator, reportRetriever, noValidation, vmoTokenValidation, config, alarmConfigurationSettingsService, sessionCacheManager, moduleAuthorization, logger);
            _interCommunicationServiceHost = GetSelfSignedCertificatedHost(commandToken);
            _interCommunicationTokenServiceHost = CreateServiceWithToken("Central/InterCommCommandToken", "CentralInterCommCommandToken", (IInterCommunicationCommandToken)commandToken);
            _configurationReloadServiceHost = CreateServiceWithToken("Central/ConfigrationReloadToken", "CentralConfigrationReloadToken", (IConfigrationReloadToken)commandToken);
        }

        private System.ServiceModel.ServiceHost GetSelfSignedCertificatedHost(IInterCommunicationCommand interCommunicationCommand)
        {
            var credentials = new ServiceCredentials();
            // PeerTrust accepts a client certificate only if it is in the Trusted People store,
            // without chain validation. The store is the current user's, meaning the account the
            // service process runs under.
            credentials.ClientCertificate.Authentication.CertificateValidationMode = X509CertificateValidationMode.PeerTrust;
            credentials.ClientCertificate.Authentication.TrustedStoreLocation = System.Security.Cryptography.X509Certificates.StoreLocation.CurrentUser;
            // The host presents this certificate from X509CertificatesTools as its own identity to
            // connecting servers.
            credentials.ServiceCertificate.Certificate = X509CertificatesTools.IntercommunicationPrivateServerCertificate;
            return CreateServiceWithCertificateCredentials("Central/InterCommunication", "CalbeviaCentralServerSide", interCommunicationCommand, credentials);
        }

        protected override string GetLogErrorMessage(System.Exception exception)
        {
            return "Error starting the intercommunication web service: ";
        }
    }
}
