/*
 * Hosts the same two alarm security queries as AlarmSecurityToken through WCF, authenticated by
 * credentials instead of a token parameter. The constructor creates the single host over a private
 * AlarmSecurity instance. Every call on that instance validates through VmoCredentialValidation,
 * then reuses AlarmSecurityToken.ToIdentities, so both endpoints return identically shaped
 * Identity arrays.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using VideoOS.EventServer.Alarms.Domain.Authorization;
using VideoOS.EventServer.Alarms.Security.SoapApi;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.Management.Common;
using VideoOS.ServiceHost.Common;

namespace VideoOS.EventServer.Alarms.Security.Credentials.SoapApi
{
    /// <summary>
    /// Hosts <see cref="IAlarmSecurity"/> at /Central/AlarmSecurityService for callers that the
    /// credential validation accepts; any other caller is refused with a fault.
    /// </summary>
    public class AlarmSecurityCredentialsHostingService : HostingService
    {
        private readonly System.ServiceModel.ServiceHost _serviceHost;

        public override IEnumerable<System.ServiceModel.ServiceHost> Hosts => new List<System.ServiceModel.ServiceHost> { _serviceHost };

        /// <summary>
        /// The certificate repository and web service settings are injected here rather than built
        /// in the constructor, so the caller decides the port and certificate source.
        /// </summary>
        public AlarmSecurityCredentialsHostingService(ICommunicationServiceHostLog communicationServiceHostLog, ICertificateRepository certificateRepository,
            IWebServiceSettings webServiceSettings, IAlarmSecurityManager alarmSecurityManager, VmoCredentialValidation credentialValidation)
            : base(communicationServiceHostLog, certificateRepository, webServiceSettings)
        {
            // One AlarmSecurity object serves all calls, which matches the single-instance
            // behaviour declared on that class.
            _serviceHost = CreateServiceWithCredentials<IAlarmSecurity>("Central/AlarmSecurityService", "CentralServerAlarmSecurity",
                new AlarmSecurity(alarmSecurityManager, credentialValidation), false);
        }

        protected override string LogSuccessMessage => "AlarmSecurityCredentialsHostingService web service started.";

        protected override string GetLogErrorMessage(Exception exception) => "Error starting AlarmSecurityCredentialsHostingService web service: ";

        /// <summary>
        /// The contract carries no token, so Validate takes no argument; a null result from the
        /// credential validation refuses the call.
        /// </summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
        private sealed class AlarmSecurity : IAlarmSecurity
        {
            private readonly IAlarmSecurityManager _alarmSecurityManager;
            private readonly VmoCredentialValidation _credentialValidation;

            public AlarmSecurity(IAlarmSecurityManager alarmSecurityManager, VmoCredentialValidation credentialValidation)
            {
                _alarmSecurityManager = alarmSecurityManager;
                _credentialValidation = credentialValidation;
            }

            public Identity[] GetUsersPermittedByObject(string objectId)
            {
                Validate();
                // Validation comes first, so the manager is never queried for a refused caller.
                return AlarmSecurityToken.ToIdentities(_alarmSecurityManager.GetUsersPermittedByObject(objectId));
            }

            public Identity[] GetAllUsers()
            {
                Validate();
                return AlarmSecurityToken.ToIdentities(_alarmSecurityManager.GetAllUsers());
            }

            private void Validate()
            {
                if (_credentialValidation.Validate() == null)
                {
                    // The same fault text as the token service, so a client sees one refusal
                    // message from both endpoints.
                    throw new FaultException("Invalid authentication");
                }
            }
        }
    }
}
