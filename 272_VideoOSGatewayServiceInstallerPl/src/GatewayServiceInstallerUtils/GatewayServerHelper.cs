/*
 * Declares the interfaces the Gateway Service installer works through. They cover looking up
 * management server details, building identity token handlers and caches, configuring endpoint
 * certificates, creating a registration service proxy, and registering or unregistering the
 * service. A token handler is built from credentials and an identity provider address. The cache
 * factory wraps that handler in a cache, and the proxy factory hands that cache to the
 * registration proxy, so the three are created in that order.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Authentication;
using Microsoft.Extensions.Logging;
using VideoOS.Installer.Common;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Installer.Common.Exceptions;
using VideoOS.Installer.Common.Security;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Installer.Logging;
using System.Security.Principal;
using VideoOS.Installer.Interfaces;
using VideoOS.ServerConfigurator.Interfaces;
using VideoOS.ServerConfigurator.Interfaces.GeneralCmds;
using VideoOS.ServerConfigurator.Interfaces.PackageParameters;
using VideoOS.ServerConfigurator.Interfaces.PackageParameters.CmdParameters;
using VideoOS.ServerConfigurator.Interfaces.PackageParameters.GeneralParameters;

namespace VideoOS.GatewayService.InstallerPlugin.GatewayServiceInstallerUtils
{
    public interface IGatewayServerHelper
    {
        bool TryGetManagementServerInfo(Uri managementServerAddress, out ManagementServerInfo managementServerInfo);
    }

    public interface ITokenHandlerFactory
    {
        IGatewayIdentityServerTokenHandler CreateTokenHandler(ICredentials credentials, Uri idpAddress);
    }

    /// <summary>
    /// A token handler that the installer disposes of when its registration call is done.
    /// </summary>
    public interface IGatewayIdentityServerTokenHandler : IIdentityServerTokenHandler, IDisposable
    {
    }

    /// <summary>
    /// The token cache that the registration service proxy takes its sign-in tokens from.
    /// </summary>
    public interface IGatewayTokenCache : ITokenCache
    {
    }

    public interface IGatewayTokenCacheFactory
    {
        /// <summary>
        /// Takes the handler from ITokenHandlerFactory; the cache draws its tokens from that
        /// handler.
        /// </summary>
        IGatewayTokenCache CreateTokenCache(IIdentityServerTokenHandler tokenHandler);
    }

    public interface IServerConfigurationDataModelProviderWrapper
    {
        void SetLocationOnEndpointToBeInstalled(Guid endpointId, string location);

        ApplyStatus ApplyCertificatesForEndpointsToBeInstalled(IEnumerable<Guid> serverEndpointIds);

        /// <summary>
        /// The offline flag is passed through unchanged to the underlying certificate model.
        /// </summary>
        RegistrationResult ConfigureClientEndpointsToBeInstalled(IEnumerable<Guid> clientEndpointIds, bool offlineRegistration);
    }

    public interface IServiceRegistrationServiceProxyFactory
    {
        /// <summary>
        /// Host, port and the secure flag select the registration service address, and the token
        /// cache supplies its sign-in tokens.
        /// </summary>
        VideoOS.WebService.Common.ServiceRegistrationService.IServiceRegistrationServiceProxy CreateNew(string host, int port, bool isSecure, ITokenCache tokenCache);
    }

    public interface IGatewayServiceRegistrationWrapper
    {
        /// <summary>
        /// Reports success as a boolean rather than by throwing, so callers must check the result.
        /// </summary>
        bool TryRegisterService(bool isUpgrade, bool createDatabase, string managementServerAddress, string gatewayServiceWebSiteId);

        bool TryUnregisterService(string managementServerAddress);
    }
}
