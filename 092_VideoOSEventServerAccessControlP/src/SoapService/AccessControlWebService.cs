/*
 * Publishes the access control commands over two WCF service hosts built by the HostingService
 * base class. One host checks username and password credentials, and the other checks tokens. The
 * constructor builds one command object for each host. Both objects share the same service
 * implementation, repositories, session cache, performance counter and logger, and differ only in
 * the validator they are given. Hosts hands both hosts to the base class. The receive timeout is
 * read once from the application settings when the instance is created.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.ServiceModel;
using VideoOS.EventServer.AccessControl.Domain;
using VideoOS.EventServer.AccessControl.Domain.Repository;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Session;
using VideoOS.EventServer.Util.Resources;
using VideoOS.Common.EnvironmentServices;
using VideoOS.ServiceHost.Common;
using VideoOS.ServiceHost.EventServer;
using Microsoft.Extensions.Logging;

namespace VideoOS.EventServer.AccessControl.Plugin.SoapService
{
    public sealed class AccessControlWebService : HostingService
    {
        private readonly System.ServiceModel.ServiceHost _accessControlServiceHostCredentials;
        private readonly System.ServiceModel.ServiceHost _accessControlServiceHostToken;
        protected override string LogSuccessMessage => "Access control web service started.";

        public override IEnumerable<System.ServiceModel.ServiceHost> Hosts
        {
            get
            {
                // A new list is built on each call. It always holds the credentials host first and
                // the token host second.
                return new List<System.ServiceModel.ServiceHost>
                {
                    _accessControlServiceHostCredentials,
                    _accessControlServiceHostToken
                };
            }
        }

        /// <summary>
        /// Gets the receive timeout.
        /// </summary>
        protected override TimeSpan ReceiveTimeout { get; } = new Lazy<TimeSpan>(() =>
        {
            // The value of "AccessControlReceiveTimeout" is read as milliseconds, so "120000"
            // gives two minutes. If the setting is missing or not an integer, the timeout is five
            // minutes. Value is read as soon as the Lazy is created, so the setting is fixed at
            // construction time.
            int timeout;
            return int.TryParse(ConfigurationManager.AppSettings["AccessControlReceiveTimeout"], out timeout) ?
                TimeSpan.FromMilliseconds(timeout) : TimeSpan.FromMinutes(5);
        }).Value;

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlWebService"/> class.
        /// </summary>
        public AccessControlWebService(ICommunicationServiceHostLog communicationServiceHostLog, IAccessControlEventRepository accessControlEventRepository, IDowntimesRepository downtimesRepository, AccessControlServiceImplementation accessControlServiceImplementation, CredentialValidation credentialValidation, VmoTokenValidation tokenValidation, AccessControlCredentialValidation accessControlCredentialValidation, ISessionCacheManager sessionCacheManager, IPerformanceCounter accessControlRequestsPerSec, ILogger logger) : base(communicationServiceHostLog, new CertificateRepository(OemResources.DataDirectory, new FileService(), communicationServiceHostLog), new WebServiceSettings(communicationServiceHostLog))
        {
            // The credentials command receives CredentialValidation. The token command below
            // receives VmoTokenValidation in the same position. All the other arguments are the
            // same objects.
            IAccessControlCommandCredentials iAccessControlCommandCredentials = new AccessControlCommandCredentials(accessControlServiceImplementation, credentialValidation, accessControlCredentialValidation, sessionCacheManager, accessControlEventRepository, downtimesRepository, accessControlRequestsPerSec, logger);
            // Each host gets its own pair of strings and its own command object. The two endpoints
            // share only the dependencies passed into this constructor.
            this._accessControlServiceHostCredentials = this.CreateServiceWithCredentials<IAccessControlCommandCredentials>("Central/AccessControlServiceCredentials", "AccessControlServiceCredentials", iAccessControlCommandCredentials, false);

            IAccessControlCommandToken iAccessControlCommandToken = new AccessControlCommandToken(accessControlServiceImplementation, tokenValidation, accessControlCredentialValidation, sessionCacheManager, accessControlEventRepository, downtimesRepository, accessControlRequestsPerSec, logger);
            // The token host is created through CreateWithToken, not CreateWithCredentials, and
            // takes one argument fewer.
            this._accessControlServiceHostToken = this.CreateServiceWithToken<IAccessControlCommandToken>("Central/AccessControlServiceToken", "AccessControlServiceToken", iAccessControlCommandToken);
        }

        protected override string GetLogErrorMessage(Exception exception)
        {
            // A null exception produces an empty string. Otherwise only the exception message is
            // included, formatted with the invariant culture, and the stack trace is left out.
            return exception != null ? string.Format(CultureInfo.InvariantCulture, "Error starting access control web service with message: {0}", exception.Message) : string.Empty;
        }
    }
}
