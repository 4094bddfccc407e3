/*
 * Holds thin adapters that put library classes behind the installer's interfaces. The token
 * handler and cache classes add only constructors to their base types, and their factories create
 * a new object on every call. The certificate wrapper forwards each call to the process-wide
 * ServerConfigurationDataModelProvider instance, so all wrapper instances act on the same endpoint
 * data. The registration wrapper creates a new GatewayServiceRegistration for each call, so the
 * wrapper itself carries no state between register and unregister.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using VideoOS.Installer.Common;
using VideoOS.Installer.Common.Utilities;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.ServerConfigurator.Interfaces;
using VideoOS.ServerConfigurator.Interfaces.PackageParameters;
using VideoOS.Installer.ServerConfigurator;
using System.Net;
using VideoOS.WebService.Common.ServiceRegistrationService;
using System.Collections;
using IdentityServerToken = VideoOS.IdentityServer.Common.Handlers.IdentityServerToken;

namespace VideoOS.GatewayService.InstallerPlugin.GatewayServiceInstallerUtils
{
    /// <summary>
    /// The token handler for the Gateway identity token
    /// </summary>
    internal class GatewayIdentityServerTokenHandler : IdentityServerWindowsTokenHandler, IGatewayIdentityServerTokenHandler
    {
        /// <summary>
        /// Unlike the credential overload below, this one leaves credential choice to the base
        /// Windows token handler; the factory in this file uses only the other overload.
        /// </summary>
        public GatewayIdentityServerTokenHandler(IIdentityServerClientSettings identityServerClientSettings)
            : base(identityServerClientSettings)
        {
        }

        public GatewayIdentityServerTokenHandler(ICredentials credentials, IIdentityServerClientSettings identityServerClientSettings)
            : base(credentials, identityServerClientSettings)
        {
        }
    }

    /// <summary>
    /// The token cache for the Gateway identity token
    /// </summary>
    internal class GatewayTokenCache : IdentityServerToken.SimpleTokenCache, IGatewayTokenCache
    {
        public GatewayTokenCache(IIdentityServerTokenHandler tokenHandler)
            : base(tokenHandler)
        {
        }
    }

    /// <summary>
    /// The factory making the Gateway TokenHandler/GatewayTokenCache combos.
    /// </summary>
    internal class TokenHandlerFactory : ITokenHandlerFactory
    {
        /// <see cref="ITokenHandlerFactory.CreateTokenHandler"/>
        public IGatewayIdentityServerTokenHandler CreateTokenHandler(ICredentials credentials, Uri idpAddress)
        {
            // Each call pairs the given identity provider address with a fixed client name in new
            // settings; the returned handler is disposable and belongs to the caller.
            return new GatewayIdentityServerTokenHandler(
                credentials,
                new IdentityServerClientSettings(
                    idpAddress,
                    "GrantValidatorClient"));
        }
    }

    /// <summary>
    /// Every call wraps the handler in a separate new cache, so two calls with the same handler
    /// give two independent caches.
    /// </summary>
    internal class GatewayTokenCacheFactory : IGatewayTokenCacheFactory
    {
        public IGatewayTokenCache CreateTokenCache(IIdentityServerTokenHandler tokenHandler)
        {
            return new GatewayTokenCache(tokenHandler);
        }
    }

    /// <summary>
    /// Implementation of <see cref="IServerConfigurationDataModelProviderWrapper"/>
    /// Wrapping ServerConfigurationDataModelProvider
    /// </summary>
    internal class ServerConfigurationDataModelProviderWrapper : IServerConfigurationDataModelProviderWrapper
    {

        /// <summary>
        /// Each call reaches the shared provider instance afresh, so the wrapper keeps no state of
        /// its own.
        /// </summary>
        public void SetLocationOnEndpointToBeInstalled(Guid endpointId, string location)
        {
            ServerConfigurationDataModelProvider.Instance.CertificateCmdModel.SetLocationOnEndpointToBeInstalled(endpointId, location);
        }

        public ApplyStatus ApplyCertificatesForEndpointsToBeInstalled(IEnumerable<Guid> serverEndpointIds)
        {
            return ServerConfigurationDataModelProvider.Instance.CertificateCmdModel.ApplyCertificatesForEndpointsToBeInstalled(serverEndpointIds);
        }


        public RegistrationResult ConfigureClientEndpointsToBeInstalled(IEnumerable<Guid> clientEndpointIds, bool offlineRegistration)
        {
            return ServerConfigurationDataModelProvider.Instance.CertificateCmdModel.ConfigureClientEndpointsToBeInstalled(clientEndpointIds, offlineRegistration);
        }
    }

    /// <summary>
    /// Adds nothing to ServerHelper except exposing its management server lookup through
    /// IGatewayServerHelper.
    /// </summary>
    internal class GatewayServerHelper : ServerHelper, IGatewayServerHelper
    {
        public GatewayServerHelper()
        {
        }

        /// <summary>
        /// The explicit implementation makes the lookup reachable only through the interface, and
        /// it forwards arguments and result unchanged to the base class.
        /// </summary>
        bool IGatewayServerHelper.TryGetManagementServerInfo(Uri managementServerAddress, out ManagementServerInfo managementServerInfo)
        {
            return TryGetManagementServerInfo(managementServerAddress, out managementServerInfo);
        }
    }

    /// <summary>
    /// The factory making the Gateway ServiceRegistrationServiceProxy.
    /// </summary>
    internal class ServiceRegistrationServiceProxyFactory : IServiceRegistrationServiceProxyFactory
    {
        /// <summary>
        /// Delegates to the library's static creator, leaving its last argument null.
        /// </summary>
        public VideoOS.WebService.Common.ServiceRegistrationService.IServiceRegistrationServiceProxy CreateNew(string host, int port, bool isSecure, ITokenCache tokenCache)
        {
            return ServiceRegistrationServiceProxy.CreateNew(host, port, isSecure, tokenCache, null);
        }
    }

    internal class GatewayServiceRegistrationWrapper : IGatewayServiceRegistrationWrapper
    {
        public bool TryRegisterService(bool isUpgrade, bool createDatabase, string managementServerAddress, string gatewayServiceWebSiteId)
        {
            // A fresh registration object per call means state from one call never carries over to
            // the next through this wrapper.
            var gatewayServiceRegistration = new GatewayServiceRegistration();
            return gatewayServiceRegistration.TryRegisterService(isUpgrade, createDatabase, managementServerAddress, gatewayServiceWebSiteId);
        }

        public bool TryUnregisterService(string managementServerAddress)
        {
            var gatewayServiceRegistration = new GatewayServiceRegistration();
            return gatewayServiceRegistration.TryUnregisterService(managementServerAddress);
        }
    }
}
