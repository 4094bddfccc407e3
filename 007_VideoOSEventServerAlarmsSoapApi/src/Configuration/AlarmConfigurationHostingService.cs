/*
 * Builds the WCF host for the token-based alarm configuration service entirely in the constructor.
 * The base hosting service is given a certificate repository rooted in the data directory and web
 * service settings for the given port. CreateServiceWithToken then registers one
 * AlarmConfigurationCommandToken instance under a relative address. Hosts exposes that single
 * host, and the two message members supply the start texts.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.WebService.Configuration;
using VideoOS.ServiceHost.Common;
using VideoOS.ServiceHost.EventServer;

namespace VideoOS.EventServer.Alarms.Configuration.SoapApi
{
    /// <summary>
    /// Hosts the alarm configuration command as a token-checked web service at
    /// /Central/AlarmConfigurationServiceToken on the given port, where the event server's
    /// configuration service (026) forwards its alarm calls.
    /// </summary>
    public class AlarmConfigurationHostingService : HostingService
    {
        private readonly System.ServiceModel.ServiceHost _serviceHost;

        public override IEnumerable<System.ServiceModel.ServiceHost> Hosts => new List<System.ServiceModel.ServiceHost> { _serviceHost };

        public AlarmConfigurationHostingService(ICommunicationServiceHostLog communicationServiceHostLog, VmoTokenValidation tokenValidation,
            ISessionCacheManager sessionCacheManager, AlarmConfigurationCommand command, int port)
            : base(communicationServiceHostLog,
                new CertificateRepository(Util.Resources.OemResources.DataDirectory, new VideoOS.Common.EnvironmentServices.FileService(), communicationServiceHostLog),
                new WebServiceSettings(communicationServiceHostLog, port))
        {
            // One service object serves every call, which matches its single-instance,
            // multiple-concurrency behaviour; the second string is the service's name.
            _serviceHost = CreateServiceWithToken<IAlarmConfigurationCommandToken>("Central/AlarmConfigurationServiceToken", "AlarmConfigurationTokenService",
                new AlarmConfigurationCommandToken(tokenValidation, sessionCacheManager, command));
        }

        protected override string LogSuccessMessage => "AlarmConfigurationHostingService web service started.";

        /// <summary>
        /// The exception is not appended to the returned text here.
        /// </summary>
        protected override string GetLogErrorMessage(Exception exception) => "Error starting AlarmConfigurationHostingService web service: ";
    }
}
