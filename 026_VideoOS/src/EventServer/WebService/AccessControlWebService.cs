/*
 * Builds two WCF service hosts for the access control command interface and hands them to the
 * EventServerService base through Hosts. Both command objects share the same implementation, the
 * access control credential validation and the session cache manager; one also validates
 * credentials, the other tokens. The credentials host comes from CreateServiceWithCredentials. The
 * token host is assembled inline: its address, binding, endpoint identity and behaviors, and then
 * a larger serializer object-graph limit on each operation.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using VideoOS.Event.Server.AccessControl;
using VideoOS.Event.Server.Session;
using VideoOS.Event.Server.UserValidation;
using VideoOS.Event.Server.Utils;
using VideoOS.Event.Server.WebService;
using VideoOS.EventServer.WebService.AccessControl;
using VideoOS.EventServer.UserValidation;
using VideoOS.EventServer.AccessControl.Plugin;

namespace VideoOS.EventServer.WebService
{
    using ServiceHost = System.ServiceModel.ServiceHost;
    using VideoOS.EventServer.Common.Infrastructure.Session;
    /// <summary>
    /// Starting the command interface for the access control events and actions.
    /// </summary>
    public sealed class AccessControlWebService : EventServerService
    {
        private readonly ServiceHost _accessControlServiceHostCredentials;
        private readonly ServiceHost _accessControlServiceHostToken;
        /// <summary>
        /// The Lazy is read through .Value at once, so the setting is read a single time per
        /// instance. Field initializers run before the constructor body, so ReceiveTimeout already
        /// holds this value when the bindings are built. Example: "30000" gives 30 seconds; a
        /// missing or non-integer value gives 5 minutes.
        /// </summary>
        private readonly TimeSpan _receiveTimeout = new Lazy<TimeSpan>(() =>
            int.TryParse(ConfigurationManager.AppSettings["AccessControlReceiveTimeout"], out var value) ? TimeSpan.FromMilliseconds(value) : TimeSpan.FromMinutes(5)).Value;

        /// <summary>
        /// Creating a new web services for the access control interface for the event and action interface. The upper layer in the VMS product which will handle the implementation of the found events in the system, so the rule engine must be fully started.
        /// </summary>
        /// <param name="accessControlServiceImplementation">The service object that will receive action requests.</param>
        /// <param name="credentialValidation">Credential object for validation of clients.</param>
        /// <param name="tokenValidation">Token object for validation of clients.</param>
        /// <param name="accessControlCredentialValidation">Special Credential object for validation of AC clients.</param>
        public AccessControlWebService(AccessControlServiceImplementation accessControlServiceImplementation, CredentialValidation credentialValidation,
            TokenValidation tokenValidation, AccessControlCredentialValidation accessControlCredentialValidation, ISessionCacheManager sessionCacheManager)
        {
            IAccessControlCommandCredentials accessControlCommand = new AccessControlCommandCredentials(accessControlServiceImplementation, credentialValidation, accessControlCredentialValidation, sessionCacheManager);
            _accessControlServiceHostCredentials = CreateServiceWithCredentials("http://{0}:{1}/Central/AccessControlServiceCredentials", "AccessControlServiceCredentials", accessControlCommand, false);

            IAccessControlCommandToken accessControlCommand2 = new AccessControlCommandToken(accessControlServiceImplementation, tokenValidation, accessControlCredentialValidation, sessionCacheManager);
            // The address is formatted with InvariantCulture, filling {0} with the machine name
            // and {1} with WebServiceSettings.WebServicePort.
            var httpUriAccess2 = new Uri(string.Format(CultureInfo.InvariantCulture, @"http://{0}:{1}/Central/AccessControlServiceToken",
                Environment.MachineName, WebServiceSettings.WebServicePort));
            _accessControlServiceHostToken = new ServiceHost(accessControlCommand2, httpUriAccess2);
            // SecurityMode.None adds no transport or message security to this binding. Checking
            // the caller rests with the command object built with tokenValidation.
            var bindingWswd2 = WebServiceUtils.CreateWSHttpBinding(SecurityMode.None, ReceiveTimeout);
            var sre2 = _accessControlServiceHostToken.AddServiceEndpoint(typeof(IAccessControlCommandToken), bindingWswd2, httpUriAccess2);
            // Replaces the endpoint address with the same URI, now carrying an SPN identity named
            // after the service.
            sre2.Address = new EndpointAddress(
                httpUriAccess2,
                EndpointIdentity.CreateSpnIdentity("AccessControlServiceToken"));
            var metaBehave2 = WebServiceUtils.CreateServiceMetadataBehavior();
            _accessControlServiceHostToken.Description.Behaviors.Add(metaBehave2);
            var throttlingBehavior2 = WebServiceUtils.CreateServiceThrottlingBehavior();
            _accessControlServiceHostToken.Description.Behaviors.Add(throttlingBehavior2);

            // This loop must follow AddServiceEndpoint, because the endpoint and its contract
            // operations exist in the description only after that call. Operations without a
            // DataContractSerializerOperationBehavior are left unchanged.
            foreach (var endpoint in _accessControlServiceHostToken.Description.Endpoints)
            {
                foreach (var operationDescription in endpoint.Contract.Operations)
                {
                    var dataContractBehavior = operationDescription.Behaviors.Find<DataContractSerializerOperationBehavior>() as DataContractSerializerOperationBehavior;
                    if (dataContractBehavior != null)
                    {
                        dataContractBehavior.MaxItemsInObjectGraph = MaxItemsInObjectGraph;
                    }
                }
            }
        }

        protected override string LogSuccessMessage => "Access control web service started.";

        /// <summary>
        /// The list holds the credentials host first and the token host second, both built in the
        /// constructor.
        /// </summary>
        protected override IEnumerable<ServiceHost> Hosts => new List<ServiceHost> { _accessControlServiceHostCredentials, _accessControlServiceHostToken };

        protected override TimeSpan ReceiveTimeout => _receiveTimeout;

        protected override string GetLogErrorMessage(Exception exception)
        {
            // A null exception yields an empty string rather than a message.
            return exception != null ? $"Error starting access control web service with message: {exception.Message}" : string.Empty;
        }
    }
}
