/*
 * Runs system configuration for each SystemConfigurationElement through RegistrationBase by
 * supplying the ISystemConfiguration steps: initialize, pre-configure, configure and
 * post-configure, plus the mapping from StatusCode to SystemConfigurationStatus. The old host
 * name, the two management server addresses, the authorization address and the credentials are
 * fixed in the constructor and passed unchanged to every element's ConfigureSystem call. A static
 * Cleanup runs CleanUp on the interfaces found for one element.
 */
using System;
using System.Collections.Generic;
using System.Net;

using VideoOS.ServerConfigurator.CertificateRegistration;
using VideoOS.ServerConfigurator.Interfaces;

using status_code = VideoOS.ServerConfigurator.CertificateRegistration.StatusCode;
using status = VideoOS.ServerConfigurator.CertificateRegistration.Status;
using ILogger = VideoOS.ServerConfigurator.CertificateRegistration.ILogger;

namespace VideoOS.ServerConfigurator.CertificateConfigurator
{
    internal class SystemConfigurationHandler : RegistrationBase<SystemConfigurationElement, ISystemConfiguration, SystemConfigurationStatus>
    {

        private readonly string _oldhostName;
        private readonly Uri _managementServerConfiguration;
        private readonly Uri _managementServerCommunication;
        private readonly Credential _credentials;
        private readonly Uri _authorizationAddress;

        /// <summary>
        /// No argument is null-checked here, unlike in ServiceRegistration; a null host name or
        /// address is stored and passed on as it is to ConfigureSystem.
        /// </summary>
        public SystemConfigurationHandler(IEnumerable<SystemConfigurationElement> configurationElements, ILogger registrationLogger, Interfaces.ILogger logger, IInnerRegistration innerRegistration, string oldHostName, Uri managementServerConfiguration, Uri managementServerCommunication, Uri authorizationAddress, NetworkCredential credentials) : base(configurationElements, registrationLogger, logger, innerRegistration)
        {
            _oldhostName = oldHostName;
            _managementServerConfiguration = managementServerConfiguration;
            _managementServerCommunication = managementServerCommunication;
            _authorizationAddress = authorizationAddress;
            // The NetworkCredential is turned into the registration Credential type by an explicit
            // conversion, once, and reused for every element.
            _credentials = (Credential)credentials;
        }

        /// <summary>
        /// The element's ConfigurationImplementation is the definition loaded as its target.
        /// </summary>
        protected override ImplementationDefinition ImplementationDefinition(SystemConfigurationElement configurationElement)
        {
            if (configurationElement == null)
                throw new ArgumentNullException(nameof(configurationElement));
            return configurationElement.ConfigurationImplementation;
        }

        /// <summary>
        /// Only the StatusCode of the Status returned by Initialize is passed back.
        /// </summary>
        protected override StatusCode ExecuteInitialize(ISystemConfiguration target, ILogger registrationLogger)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            return target.Initialize(registrationLogger).StatusCode;
        }

        protected override Status PreExecute(ISystemConfiguration target)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            return target.PreConfigureSystem();
        }

        protected override Status Execute(ISystemConfiguration target, SystemConfigurationElement endpoint)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            // The element argument is not used, so every element is configured with the same
            // stored values.
            return target.ConfigureSystem(_oldhostName, _managementServerConfiguration, _managementServerCommunication, _authorizationAddress, _credentials);
        }

        protected override Status PostExecute(ISystemConfiguration target)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            return target.PostConfigureSystem();
        }

        /// <summary>
        /// Success is decided by the result type's SuccessOrWarning check rather than by equality
        /// with Success.
        /// </summary>
        protected override bool IsSuccess(SystemConfigurationStatus result)
        {
            return result.ResultType().SuccessOrWarning();
        }

        protected override SystemConfigurationStatus ResultFromStatusCode(status_code statusCode)
        {
            return SystemConfigurationStatusFromStatusCode(statusCode);
        }

        /// <summary>
        /// InvalidOperation becomes Error, and Success, UnspecifiedError and Warning keep their own
        /// members. Codes that the service mapping accepts, such as InvalidConfiguration or
        /// SecureError, are not handled here and throw InvalidOperationException.
        /// </summary>
        private static SystemConfigurationStatus SystemConfigurationStatusFromStatusCode(StatusCode result)
        {
            switch (result)
            {
                case StatusCode.Success:
                    return SystemConfigurationStatus.Success;

                case StatusCode.InvalidOperation:
                    return SystemConfigurationStatus.Error;

                case StatusCode.UnspecifiedError:
                    return SystemConfigurationStatus.UnspecifiedError;

                case StatusCode.Warning:
                    return SystemConfigurationStatus.Warning;

                default:
                    throw new InvalidOperationException(System.FormattableString.Invariant($"Unexpected value {result}"));
            }
        }

        /// <summary>
        /// Follows the same pattern as the service cleanup: it asks SystemConfigurationCleanupProxy
        /// for the interfaces of one element with the flag set to true, discards the out value and
        /// ignores each CleanUp status.
        /// </summary>
        internal static void Cleanup(SystemConfigurationElement configurationElement, ILogger registrationLogger, Interfaces.ILogger logger)
        {
            foreach (var serverCleanup in SystemConfigurationCleanupProxy.GetEndpointInterfaces(new[] { configurationElement }, logger, registrationLogger, true, out _).Values)
            {
                serverCleanup.CleanUp();
            }
        }
    }
}
