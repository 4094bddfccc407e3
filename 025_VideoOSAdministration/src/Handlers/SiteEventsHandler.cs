/*
 * Opens a Management Server connection to a site using the authentication type recorded in the
 * connection info. The service container supplies the options, the connector factory and the token
 * cache. Each call creates a new connector and builds a SiteConnectionInfo whose credentials
 * depend on the authentication type. The two-argument overload uses the application's home-site
 * connection info.
 */
using System;
using System.Net;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;
using VideoOS.Common.Interfaces;
using StaticApp = VideoOS.Administration.Client.StaticApp;

namespace VideoOS.Administration.Handlers
{
    public class SiteEventsHandler : ISiteEventsHandler
    {
        private readonly IServiceContainer _serviceContainer;
        public SiteEventsHandler(IServiceContainer serviceContainer)
        {
            _serviceContainer = serviceContainer ?? throw new ArgumentNullException(nameof(serviceContainer));
        }

        /// <summary>
        /// Falls back to false when the options service returns null, and the setting is read again
        /// on each access.
        /// </summary>
        public bool GetAllowNonSecureConnection => _serviceContainer.GetRequiredService<ILocalUserOptions>()?.AllowInsecureConnections ?? false;

        public ISiteConnectionResult GetSiteConnectionResult(ISite site, string siteName, IConnectionInfo connectionInfo)
        {
            // Both arguments are checked before the factory is resolved; siteName is used only in
            // log messages and may be null.
            if (connectionInfo == null)
            {
                throw new ArgumentNullException(nameof(connectionInfo));
            }

            if (site == null)
            {
                throw new ArgumentNullException(nameof(site));
            }

            var siteConnectorFactory = _serviceContainer.GetRequiredService<ISiteConnectorFactory>();
            var siteConnector = siteConnectorFactory.Create();
            switch (connectionInfo.AuthenticationType)
            {
                case ConnectionAuthenticationType.Windows:
                    App.Logger.LogInfo("  trying to get Management Server to site '{0}' using Windows default", siteName);
                    // Windows authentication uses the process's default credentials, not any
                    // credentials held in connectionInfo.
                    return siteConnector.GetSiteConnection(new SiteConnectionInfo(site, GetAllowNonSecureConnection, CredentialCache.DefaultCredentials));
                case ConnectionAuthenticationType.Basic:
                    App.Logger.LogInfo("  trying to get Management Server to site '{0}' using Windows user '{1}'", siteName, connectionInfo.UserDomainName);
                    return siteConnector.GetSiteConnection(new SiteConnectionInfo(site, GetAllowNonSecureConnection, connectionInfo.Credentials));
                case ConnectionAuthenticationType.NewBasic:
                    App.Logger.LogInfo("  trying to get Management Server to site '{0}' using Basic user '{1}'", siteName, connectionInfo.UserDomainName);
                    // NewBasic takes its credentials from the home-site connection info rather
                    // than from connectionInfo, and passes an extra true flag to
                    // SiteConnectionInfo.
                    return siteConnector.GetSiteConnection(new SiteConnectionInfo(site, GetAllowNonSecureConnection, CreateBasicUserCredentials(), true));
                case ConnectionAuthenticationType.External:
                    var tokenConnectionFactory = _serviceContainer.GetRequiredService<ITokenCacheFactory>();
                    App.Logger.LogInfo("  trying to get Management Server to site '{0}' using External user '{1}'", siteName, connectionInfo.UserDomainName);
                    // External users connect with the active token cache in place of credentials.
                    return siteConnector.GetSiteConnection(new SiteConnectionInfo(site, GetAllowNonSecureConnection, tokenConnectionFactory.ActiveTokenCache));
                default:
                    // An unrecognized authentication type throws here and no connection is
                    // attempted.
                    throw new InvalidOperationException("Invalid login type selected");
            }

            ICredentials CreateBasicUserCredentials()
            {
                return new NetworkCredential(StaticApp.App.HomeSiteConnectionInfo.UserName, StaticApp.App.HomeSiteConnectionInfo.Password, StaticApp.App.HomeSiteConnectionInfo.DomainName);
            }

        }

        public ISiteConnectionResult GetSiteConnectionResult(ISite site, string siteName)
        {
            return GetSiteConnectionResult(site, siteName, StaticApp.App.HomeSiteConnectionInfo);
        }
    }
}
