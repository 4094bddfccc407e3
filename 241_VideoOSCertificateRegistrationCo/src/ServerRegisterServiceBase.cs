using System;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Security;

using JetBrains.Annotations;

using VideoOS.Common.EnvironmentServices;
using VideoOS.ServerConfigurator.CertificateRegistration;
using VideoOS.WebService.Common.ServiceRegistrationService;

namespace VideoOS.CertificateRegistration.Common
{
    /// <summary>
    /// Base implementation for service registration, allowing derived classes to simply call <see cref="RegisterThisService"/>
    /// as part of the 'Post_' methods to perform the actual registration.
    /// </summary>
    public abstract class ServerRegisterServiceBase:
        WindowsServiceConfiguratorBase,
        IRegisterServiceV3,
        IServerCleanup
    {
        /// <summary>
        /// Seconds the base configurator waits for the service to stop or start; 180 gives a
        /// three-minute TimeSpan.
        /// </summary>
        private const int WAIT_FOR_SERVICE_TIMEOUT = 180;

        private readonly string _registeredServiceName;
        /// <summary>
        /// Registration type looked up among the services on the management server; the first
        /// registered service with this type is the one re-registered.
        /// </summary>
        private readonly Guid _serviceType;

        private readonly IDnsService _dnsService;

        /// <summary>
        /// Gets or sets the service registration service factory.
        /// </summary>
        /// <value>
        /// The service registration service factory.
        /// </value>
        protected readonly IServiceRegistrationFactory ServiceRegistrationServiceFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerRegisterServiceBase"/> class.
        /// </summary>
        /// <param name="dnsService">The DNS service.</param>
        /// <param name="serviceName">The name of the local service.</param>
        /// <param name="registeredServiceName">The name of the service as it appears in the Windows ServiceController.</param>
        /// <param name="serviceType">The type of the service.</param>
        protected ServerRegisterServiceBase(
            [NotNull] IDnsService dnsService,
            [CanBeNull] string serviceName,
            [NotNull] string registeredServiceName,
            Guid serviceType)
            : this(new ServiceRegistrationFactory(), dnsService, serviceName, registeredServiceName, serviceType, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerRegisterServiceBase"/> class.
        /// </summary>
        /// <param name="dnsService">The DNS service.</param>
        /// <param name="serviceRegistrationServiceFactory">The service registration service factory.</param>
        /// <param name="serviceName">The name of the local service.</param>
        /// <param name="registeredServiceName">The name of the service as it appears in the Windows ServiceController.</param>
        /// <param name="serviceType">The type of the service.</param>
        /// <param name="handleServiceStartStop">If set to <c>true</c> the service will stop as part of this <see cref="Execute" /> so the configuration can be modified.</param>
        protected ServerRegisterServiceBase(
            [NotNull] IServiceRegistrationFactory serviceRegistrationServiceFactory,
            [NotNull] IDnsService dnsService,
            [CanBeNull] string serviceName,
            [NotNull] string registeredServiceName,
            Guid serviceType,
            bool handleServiceStartStop)
            : base(handleServiceStartStop ? serviceName : null, new TimeSpan(0, 0, WAIT_FOR_SERVICE_TIMEOUT), new ServiceControllerFactory())
        {
            // The factory is checked before the other arguments, so a null factory is reported
            // even when other arguments are also invalid.
            ServiceRegistrationServiceFactory = serviceRegistrationServiceFactory ?? throw new ArgumentNullException(nameof(serviceRegistrationServiceFactory));

            // The local service name is needed only when this class stops and starts the service;
            // otherwise the base receives null and leaves the service alone.
            if (handleServiceStartStop && string.IsNullOrEmpty(serviceName))
            {
                throw new ArgumentNullException(nameof(serviceName));
            }

            if (string.IsNullOrEmpty(registeredServiceName))
            {
                throw new ArgumentNullException(nameof(registeredServiceName));
            }

            // An all-zero Guid cannot identify a registered service, so it is rejected here rather
            // than matching nothing later.
            if (serviceType == default)
            {
                throw new ArgumentException(nameof(serviceType));
            }

            _registeredServiceName = registeredServiceName;
            _serviceType = serviceType;

            _dnsService = dnsService ?? throw new ArgumentNullException(nameof(dnsService));
        }

        #region IServerCleanup Members

        /// <summary>
        /// Cleanup.
        /// If service fails to start log error
        /// </summary>
        /// <returns>Status of Cleanup operation</returns>
        public Status CleanUp()
        {
            // Derived-class cleanup runs first and outside the try block, so a
            // ServiceConfigurationException it throws reaches the caller instead of becoming an
            // error status.
            AdditionalCleanup();

            try
            {
                var cleanupStatus = ExecuteCleanup();
                return LoggedIfSuccessOrWarning(cleanupStatus);
            }
            catch (ServiceConfigurationException ex)
            {
                return LoggedErrorStatus(ex, StatusCode.OperationFailed);
            }
        }

        #endregion

        #region IRegisterServiceV3 Members

        /// <summary>
        /// Runs the post execution step of the registration.
        /// </summary>
        /// <returns>Status of the post execution step</returns>
        public Status PostRegisterService()
        {
            try
            {
                var postExecuteStatus = PostExecute();
                return LoggedIfSuccessOrWarning(postExecuteStatus);
            }
            catch (ServiceConfigurationException ex)
            {
                return LoggedErrorStatus(ex, StatusCode.OperationFailed);
            }
        }

        /// <summary>
        /// Runs the pre execution step of the registration.
        /// </summary>
        /// <returns>Status of the pre execution step</returns>
        public Status PreRegisterService()
        {
            try
            {
                var preExecuteStatus = PreExecute();
                return LoggedIfSuccessOrWarning(preExecuteStatus);
            }
            catch (ServiceConfigurationException ex)
            {
                return LoggedErrorStatus(ex, StatusCode.OperationFailed);
            }
        }

        /// <summary>
        /// Register the service with Management Server.
        /// </summary>
        /// <param name="serverToRegisterTo">The server to register to.</param>
        /// <param name="unsecureServerToRegisterTo">The server to register to using HTTP</param>
        /// <param name="identityProvider">The identity provider.</param>
        /// <param name="hostToRegister">The host to register.</param>
        /// <param name="isSecure">if set to <c>true</c> [is secure].</param>
        /// <param name="credentials">The credentials.</param>
        /// <returns>Status of registering</returns>
        public Status RegisterThisService(
            [NotNull] Uri serverToRegisterTo,
            [NotNull] Uri unsecureServerToRegisterTo,
            Uri identityProvider,
            [NotNull] string hostToRegister,
            bool isSecure,
            Credential credentials)
        {
            if (serverToRegisterTo == null)
            {
                throw new ArgumentNullException(nameof(serverToRegisterTo));
            }

            if (string.IsNullOrEmpty(hostToRegister))
            {
                throw new ArgumentNullException(nameof(hostToRegister));
            }

            // Stored for UpdateUri, which runs later inside Execute; the host must be set before
            // Execute is called.
            _hostToRegister = hostToRegister;

            try
            {
                // The explicit cast converts the Credential into the NetworkCredential that
                // Execute and the proxy factory expect.
                var status = Execute(serverToRegisterTo, unsecureServerToRegisterTo, identityProvider, isSecure, (NetworkCredential)credentials);
                return LoggedIfSuccessOrWarning(status);
            }
            catch (Exception ex) when (!(ex is OutOfMemoryException))
            {
                var error = ResolveException(ex, out var _);
                return LoggedErrorStatus(ex, error.StatusCode);
            }
        }

        #endregion

        private string _hostToRegister;

        /// <summary>
        /// Check and update registration parameters if service is already registered.
        /// </summary>
        protected virtual ServiceRegistrationParameters UpdateRegistrationParameters(ServiceRegistrationParameters registrationParamters, bool isSecure)
        {
            // Null means the service has no registration yet; the base
            // CreateRegistrationParameters throws, so only derived classes can allow a first
            // registration.
            if (registrationParamters == null)
            {
                return CreateRegistrationParameters(isSecure);
            }

            // An existing registration whose first URI is missing or not absolute cannot be
            // rewritten, so it is reported instead of being registered with a broken address.
            if (registrationParamters.MainUri == null)
            {
                throw new InvalidOperationException(FormattableString.Invariant($"The Service with Id = {_serviceType} ({_registeredServiceName}) was registered with an invalid URI"));
            }

            registrationParamters.MainUri = UpdateUri(registrationParamters.MainUri, isSecure);

            return registrationParamters;
        }

        /// <summary>
        /// Update Uri with new parameters like host.
        /// </summary>
        protected virtual Uri UpdateUri(Uri currentUri, bool isSecure)
        {
            return new UriBuilder(currentUri.Scheme, _hostToRegister, currentUri.Port, currentUri.AbsolutePath).Uri;
        }

        /// <summary>
        /// Create new registration parameters if the service is not registered.
        /// </summary>
        protected virtual ServiceRegistrationParameters CreateRegistrationParameters(bool isSecure)
        {
            throw new InvalidOperationException(FormattableString.Invariant($"The Service with Id = {_serviceType} ({_registeredServiceName}) was not registered, and thus cannot be reregistered"));
        }

        /// <summary>
        /// Registers the service.
        /// </summary>
        /// <param name="serverToRegisterTo">The server to register to.</param>
        /// <param name="unsecureServerToRegisterTo"></param>
        /// <param name="identityProvider"></param>
        /// <param name="isSecure"></param>
        /// <param name="networkCredential"></param>
        /// <returns>Status of the operation.</returns>
        [NotNull]
        protected virtual Status Execute(
            Uri serverToRegisterTo,
            Uri unsecureServerToRegisterTo,
            Uri identityProvider,
            bool isSecure,
            [NotNull] NetworkCredential networkCredential)
        {
            Logger?.LogInfo(FormattableString.Invariant($"About to register service: \"{_registeredServiceName}\""));

            // The client is disposed at the end of the block, which also releases any token
            // handler and cache it created.
            using (var serviceRegistrationServiceClient = ServiceRegistrationServiceFactory.Create(serverToRegisterTo, unsecureServerToRegisterTo, identityProvider, networkCredential, Logger))
            {
                var serviceInfo = GetServiceInfo(serviceRegistrationServiceClient);

                if (serviceInfo != null)
                {
                    Logger?.LogInfo(FormattableString.Invariant($"Found service already registered, about to unregister old service: \"{_registeredServiceName}\""));

                    // Custom service data is read before re-registering so that RegisterService
                    // writes it back unchanged rather than clearing it.
                    var serviceData = serviceRegistrationServiceClient.GetServiceData(serviceInfo.instance);
                    var registrationParamters = new ServiceRegistrationParameters(serviceInfo, serviceData);
                    registrationParamters = UpdateRegistrationParameters(registrationParamters, isSecure);

                    // Re-registering uses the existing instance Guid, so the management server
                    // updates the current entry in place and no duplicate is added.
                    serviceRegistrationServiceClient.RegisterService(_serviceType,
                        serviceInfo.instance,
                        registrationParamters.Uris,
                        registrationParamters.Name,
                        registrationParamters.Description,
                        registrationParamters.ServiceData);
                    Logger?.LogInfo(FormattableString.Invariant($"Service registration finished"));
                    return Status.SuccessStatus();
                }

                Logger?.LogWarning(FormattableString.Invariant($"Service registration skipped"));

                // A service that is not registered yet is skipped and reported as
                // CertificateNotAssigned, not as a failure of the call.
                return Status.ErrorStatus(StatusCode.CertificateNotAssigned);
            }
        }

        /// <summary>
        /// Get ServiceInfo for the service.
        /// </summary>
        [CanBeNull]
        protected virtual ServiceInfo GetServiceInfo([NotNull] IServiceRegistration serviceRegistrationServiceClient)
        {
            // Only services returned by GetServices are searched; a service missing from that list
            // is treated as not registered.
            return serviceRegistrationServiceClient.GetServices().FirstOrDefault(x => x.type == _serviceType);
        }

        /// <summary>
        /// Execute cleanup.
        /// </summary>
        /// <returns>Status of Cleanup operation</returns>
        private Status ExecuteCleanup()
        {
            Logger?.LogInfo(FormattableString.Invariant($"About to ExecuteCleanup"));
            Logger?.LogInfo(FormattableString.Invariant($"ExecuteCleanup has been done."));
            return Status.SuccessStatus();
        }

        /// <summary>
        /// Additional Cleanup code, set up in each services.
        /// </summary>
        protected virtual void AdditionalCleanup()
        {
        }

        /// <summary>
        /// Maps an exception to a status and logs it under the caller's member name; handled is
        /// false only for exceptions that match no known case.
        /// </summary>
        private Status ResolveException(Exception ex, out bool handled, [CallerMemberName] string action = "")
        {
            handled = true;

            if (ex is AggregateException)
            {
                if (ex.InnerException != null)
                {
                    // Only the first inner exception of an AggregateException is examined; any
                    // others are ignored.
                    return ResolveException(ex.InnerException, out handled, nameof(ResolveException));
                }

                return LoggedStatus(Status.ErrorStatus(StatusCode.OperationFailed), $"Service registration failed, Exception = {ex}", action);
            }

            if (ex is UriFormatException)
            {
                return LoggedStatus(Status.ErrorStatus(StatusCode.HostnameIsInvalid), $"HostnameIsInvalid, Exception = {ex}", action);
            }

            // A fault whose message contains this code is treated as a rejected login; the check
            // ignores case.
            if (ex is SecurityNegotiationException || (ex is FaultException && ex.Message.ToUpperInvariant().Contains("VMO61008")))
            {
                return LoggedStatus(Status.ErrorStatus(StatusCode.LoginFailed), $"The caller was not authenticated by the service, Exception = {ex}", action);
            }

            // An identity-server UnauthorizedException is recognised only as the direct inner
            // exception, not when nested more deeply.
            if (ex.InnerException != null && ex.InnerException as IdentityServer.Common.Exceptions.UnauthorizedException != null)
            {
                return LoggedStatus(Status.ErrorStatus(StatusCode.LoginFailed), $"The caller was not authenticated by the service, Exception = {ex}", action);
            }

            handled = false;

            return LoggedStatus(Status.ErrorStatus(StatusCode.OperationFailed), $"Service registration failed, Exception = {ex}", action);
        }
    }
}
