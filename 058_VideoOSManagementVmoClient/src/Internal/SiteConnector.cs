/*
 * Hands one site connection request to either the OAuth connector or the legacy connector, then
 * waits synchronously for that connector's asynchronous result. Create builds both connectors over
 * the same address cache and VMO connector, so the two share whatever those hold. The instance
 * owns nothing itself, and Dispose releases nothing.
 */
using System;
using System.Threading;

namespace VideoOS.Management.VmoClient.Internal
{
    /// <summary>
    /// The site connector that the factory hands out: a token exchange goes through the OAuth
    /// connector, a Windows login through the OAuth connector where the site supports it (from
    /// version 21.1 on, unless legacy is forced) and through the legacy connector otherwise.
    /// </summary>
    internal sealed class SiteConnector : ISiteConnector
    {
        private readonly ISiteConnectorOAuth _siteConnectorOAuth;
        private readonly ISiteConnectorLegacy _siteConnectorLegacy;

        private SiteConnector(ISiteConnectorOAuth siteConnectorOAuth, ISiteConnectorLegacy siteConnectorLegacy)
        {
            _siteConnectorOAuth = siteConnectorOAuth;
            _siteConnectorLegacy = siteConnectorLegacy;
        }

        internal static ISiteConnector Create(ISiteVmoConnector siteVmoConnector, ISiteAddressCache siteAddressCache, ISiteIdpConnector siteIdpConnector, ISiteTokenCacheStore siteTokenCacheStore, IClientTokenSettings clientTokenSettings)
        {
            return new SiteConnector(
                new SiteConnectorOAuth(siteTokenCacheStore, siteIdpConnector, siteVmoConnector, clientTokenSettings, siteAddressCache),
                new SiteConnectorLegacy(siteAddressCache, siteVmoConnector));
        }

        public ISiteConnectionResult GetSiteConnection(ISiteConnectionInfo siteConnectionInfo)
        {
            if (siteConnectionInfo == null) throw new ArgumentNullException(nameof(siteConnectionInfo));

            ISite site = siteConnectionInfo.Site;
            // A non-empty trusted token takes precedence over Credentials and ForceLegacy. Both
            // are ignored in that case, and the request always goes to the OAuth connector.
            if (!string.IsNullOrEmpty(siteConnectionInfo.TrustedJwtAccessToken))
            {
                var tokenExchange = new SiteConnectionInfoTokenExchange(site, siteConnectionInfo.AllowUnsecure, siteConnectionInfo.TrustedJwtAccessToken);
                // GetAwaiter().GetResult() blocks the calling thread and rethrows the task's
                // exception directly rather than wrapped in an AggregateException. With
                // CancellationToken.None, the wait cannot be cancelled.
                return _siteConnectorOAuth.GetSiteConnectionResult(tokenExchange, CancellationToken.None).GetAwaiter().GetResult();
            }

            var windows = new SiteConnectionInfoWindows(site, siteConnectionInfo.AllowUnsecure, siteConnectionInfo.Credentials, siteConnectionInfo.ForceLegacy);
            // A null SiteVersion always leads to the legacy connector. For example, a site at
            // ServerVersions.v21_1 or later with ForceLegacy false takes the OAuth path. The same
            // site with ForceLegacy true goes legacy, and the flag also travels inside the Windows
            // connection info.
            if (!siteConnectionInfo.ForceLegacy && site.SiteVersion != null && site.SiteVersion >= ServerVersions.v21_1)
            {
                return _siteConnectorOAuth.GetSiteConnectionResult(windows, CancellationToken.None).GetAwaiter().GetResult();
            }
            return _siteConnectorLegacy.GetSiteConnectionResult(windows, CancellationToken.None).GetAwaiter().GetResult();
        }

        public void Dispose()
        {
        }
    }
}
