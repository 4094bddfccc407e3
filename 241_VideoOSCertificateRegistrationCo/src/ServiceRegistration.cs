using System;
using System.Net;

using JetBrains.Annotations;

using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;
using IdentityServerToken = VideoOS.IdentityServer.Common.Handlers.IdentityServerToken;
using VideoOS.ServerConfigurator.CertificateRegistration;
using VideoOS.WebService.Common;
using VideoOS.WebService.Common.ServiceRegistrationService;

namespace VideoOS.CertificateRegistration.Common
{
    /// <summary>
    /// The service registration concrete implementation.
    /// </summary>
    public class ServiceRegistrationFactory : IServiceRegistrationFactory
    {
        /// <summary>
        /// Creates the specified management server address.
        /// </summary>
        /// <param name="managementServerAddress">The management server address.</param>
        /// <param name="unsecureManagementServerAddress">The unsecure management server address.</param>
        /// <param name="identityProvider">The identity provider.</param>
        /// <param name="networkCredential">The network credential.</param>
        /// <param name="logger">The logger.</param>
        /// <returns>A new <see cref="IServiceRegistration" />.</returns>
        public IServiceRegistration Create(Uri managementServerAddress, Uri unsecureManagementServerAddress, Uri identityProvider, NetworkCredential networkCredential, ILogger logger)
        {
            return new ServiceRegistration(managementServerAddress, unsecureManagementServerAddress, identityProvider, networkCredential, logger);
        }
    }

    internal class ServiceRegistration : IServiceRegistration
    {
        /// <summary>
        /// Timeout passed to the identity provider discovery so that an unreachable provider delays
        /// the fallback only briefly.
        /// </summary>
        private const int IdpDiscoveryTimeout = 3;
        private IdentityServerWindowsTokenHandler _tokenHandler;
        private IServiceRegistrationServiceProxy _implementation;
        private IdentityServerToken.SimpleTokenCache _tokenCache;
        private ILogger _logger;

        /// <summary>
        /// Prefers token authentication against the identity provider; if discovery fails or
        /// reports no OAuth, it falls back to Windows authentication over the unsecure address.
        /// </summary>
        public ServiceRegistration(
            [NotNull] Uri managementServerAddress,
            [NotNull] Uri unsecureManagementServerAddress,
            [NotNull] Uri identityProvider,
            [CanBeNull] NetworkCredential credentials,
            ILogger logger)
        {
            _logger = logger;

            // Check if management server supports OAuth authentication.
            try
            {
                // An HTTPS provider address selects secure discovery; any other scheme uses plain
                // automatic discovery.
                var idpDiscoveryType = identityProvider.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase) ? IdpDiscoveryType.Secure : IdpDiscoveryType.Both;
                // The asynchronous validation is waited on synchronously because a constructor
                // cannot await.
                var idpServer = new IdpServerValidation(new HttpGet(), IdpDiscoveryTimeout, idpDiscoveryType).ValidateIdpServerAsync(identityProvider).ConfigureAwait(false).GetAwaiter().GetResult();

                if (idpServer.IsValid && idpServer.IsOAuthSupported)
                {
                    _tokenHandler = new IdentityServerWindowsTokenHandler(credentials, new IdentityServerClientSettings(identityProvider, "GrantValidatorClient"));
                    _tokenCache = new IdentityServerToken.SimpleTokenCache(_tokenHandler);

                    // With tokens, the secure management server address is used, and TLS is chosen
                    // only when that address uses the HTTPS scheme.
                    _implementation = ServiceRegistrationServiceProxy.CreateNew(managementServerAddress.Host, managementServerAddress.Port, managementServerAddress.Scheme == Uri.UriSchemeHttps, _tokenCache);
                }
            }
            catch (Exception ex)
            {
                // Any discovery or proxy failure is only logged, so the legacy connection below is
                // still tried.
                _logger?.LogError(FormattableString.Invariant($"Failed to create ServiceRegistrationServiceProxy with OAuth support, Exception = {ex}"));
            }

            // Still null when the provider is invalid, lacks OAuth support, or discovery threw.
            if (_implementation == null)
            {
                // Without credentials the proxy is created without user details; otherwise the
                // user name, password and domain from the credential are passed on.
                _implementation = credentials == null
                    ? ServiceRegistrationServiceProxy.CreateNew(unsecureManagementServerAddress.Host, unsecureManagementServerAddress.Port)
                    : ServiceRegistrationServiceProxy.CreateNew(unsecureManagementServerAddress.Host, unsecureManagementServerAddress.Port, credentials.UserName, credentials.Password, credentials.Domain);

                _logger?.LogInfo("No OAuth authentication available, fall back to legacy authentication (Windows authentication)");
            }
        }

        /// <summary>Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.</summary>
        public void Dispose()
        {
            // The proxy is disposed before the token cache and handler it depends on.
            (_implementation as IDisposable)?.Dispose();
            _tokenCache?.Dispose();
            _tokenHandler?.Dispose();
        }

        /// <summary>
        /// Enables the service.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        public void EnableService(Guid instance, bool enabled)
        {
            _implementation.EnableService(instance, enabled);
        }

        /// <summary>
        /// Gets the service data.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns>The service data for the service with the given instance Guid</returns>
        public string GetServiceData(Guid instance)
        {
            return _implementation.GetServiceData(instance);
        }

        /// <summary>
        /// Gets the services.
        /// </summary>
        /// <returns>A collection of <see cref="ServiceInfo" /> containing information about the registered services.</returns>
        public ServiceInfo[] GetServices()
        {
            return _implementation.GetServices();
        }

        /// <summary>
        /// Gets the services including those that are disabled.
        /// </summary>
        /// <returns>A collection of <see cref="ServiceInfo" /> containing information about the registered services.</returns>
        public ServiceInfo[] GetServicesIncludingDisabled()
        {
            return _implementation.GetServicesIncludingDisabled();
        }

        /// <summary>
        /// Registers the service.
        /// </summary>
        /// <param name="type">The type of the service being registered.</param>
        /// <param name="instance">The instance of the service being registered.</param>
        /// <param name="uri">The list of base URI for the service being registered.</param>
        /// <param name="name">The name of the service being registered.</param>
        /// <param name="description">The description of the service being registered.</param>
        /// <param name="customData">The custom data of the service being registered.</param>
        /// <returns>True if successful.</returns>
        public bool RegisterService(Guid type, Guid instance, string[] uri, string name, string description, string customData)
        {
            return _implementation.RegisterService(type, instance, uri, name, description, customData);
        }

        /// <summary>
        /// Registers the service with endpoints.
        /// </summary>
        /// <param name="type">The type of the service being registered.</param>
        /// <param name="instance">The instance of the service being registered.</param>
        /// <param name="uri">The list of base URI for the service being registered.</param>
        /// <param name="name">The name of the service being registered.</param>
        /// <param name="description">The description of the service being registered.</param>
        /// <param name="customData">The custom data of the service being registered.</param>
        /// <param name="endpointDefinition">The endpoint definition.</param>
        /// <returns>True if the service was registered successfully.</returns>
        public bool RegisterServiceWithEndpoints(Guid type, Guid instance, string[] uri, string name, string description, string customData, string endpointDefinition)
        {
            return _implementation.RegisterServiceWithEndpoints(type, instance, uri, name, description, customData, endpointDefinition);
        }

        /// <summary>
        /// Sets the service data.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="customData">The custom data.</param>
        /// <returns>True if the service data was updated successfully.</returns>
        public bool SetServiceData(Guid instance, string customData)
        {
            return _implementation.SetServiceData(instance, customData);
        }

        /// <summary>
        /// Unregisters the service.
        /// </summary>
        /// <param name="instance">The instance.</param>
        public void UnregisterService(Guid instance)
        {
            _implementation.UnregisterService(instance);
        }
    }
}
