/*
 * Gathers a site, its AllowUnsecure flag and one form of authentication into a single read-only
 * object, built either from an existing Windows or token-exchange info or from a raw site with
 * credentials or a token cache. The Windows-based constructors fill Credentials and ForceLegacy
 * and leave TrustedJwtAccessToken null. The token-based ones do the reverse, leaving Credentials
 * null and ForceLegacy false.
 */
using System;
using System.Net;

namespace VideoOS.Management.VmoClient
{
    public class SiteConnectionInfo : ISiteConnectionInfo
    {
        public SiteConnectionInfo(ISiteConnectionInfoTokenExchange siteConnectionInfoTokenExchange)
        {
            if (siteConnectionInfoTokenExchange == null)
            {
                throw new ArgumentNullException(nameof(siteConnectionInfoTokenExchange));
            }

            AllowUnsecure = siteConnectionInfoTokenExchange.AllowUnsecure;
            // A null source object throws ArgumentNullException, while a null Site or token inside
            // it throws ArgumentException naming the source parameter.
            Site = siteConnectionInfoTokenExchange.Site ?? throw new ArgumentException("Site can not be null.", nameof(siteConnectionInfoTokenExchange));
            TrustedJwtAccessToken = siteConnectionInfoTokenExchange.TrustedJwtAccessToken ?? throw new ArgumentException("TrustedJwtAccessToken can not be null.", nameof(siteConnectionInfoTokenExchange));
        }

        public SiteConnectionInfo(ISiteConnectionInfoWindows siteConnectionInfoWindows)
        {
            if (siteConnectionInfoWindows == null)
            {
                throw new ArgumentNullException(nameof(siteConnectionInfoWindows));
            }

            AllowUnsecure = siteConnectionInfoWindows.AllowUnsecure;
            Site = siteConnectionInfoWindows.Site ?? throw new ArgumentException("Site can not be null.", nameof(siteConnectionInfoWindows));
            Credentials = siteConnectionInfoWindows.Credentials ?? throw new ArgumentException("Credentials can not be null.", nameof(siteConnectionInfoWindows));
            // ForceLegacy is copied from the source here. Among the raw constructors only the
            // four-argument one sets it; the three-argument one leaves it false.
            ForceLegacy = siteConnectionInfoWindows.ForceLegacy;
        }

        /// <summary>
        /// A site reached with Windows credentials, as the admin client connects to child sites.
        /// </summary>
        public SiteConnectionInfo(ISite site, bool allowUnsecure, ICredentials credentials)
        {
            AllowUnsecure = allowUnsecure;
            Site = site ?? throw new ArgumentNullException(nameof(site));
            Credentials = credentials ?? throw new ArgumentNullException(nameof(credentials));
        }

        /// <summary>
        /// A site reached with credentials; forceLegacy takes the legacy (non-OAuth) login.
        /// </summary>
        public SiteConnectionInfo(ISite site, bool allowUnsecure, ICredentials credentials, bool forceLegacy)
            : this(site, allowUnsecure, credentials)
        {
            ForceLegacy = forceLegacy;
        }

        /// <summary>
        /// A site reached with the signed-in user's token: the token cache's access token is the one the site exchanges.
        /// </summary>
        public SiteConnectionInfo(ISite site, bool allowUnsecure, VideoOS.IdentityServer.Common.Handlers.ITokenCache tokenCache)
        {
            if (tokenCache == null)
            {
                throw new ArgumentNullException(nameof(tokenCache));
            }

            AllowUnsecure = allowUnsecure;
            Site = site ?? throw new ArgumentNullException(nameof(site));
            // Blocks the calling thread until the token cache's RefreshToken task completes, then
            // keeps only the raw JWT text. If the refresh fails, GetResult rethrows that task's
            // exception from this constructor.
            TrustedJwtAccessToken = tokenCache.RefreshToken().ConfigureAwait(false).GetAwaiter().GetResult().RawData;
        }

        public ISite Site { get; }

        /// <summary>
        /// Gets ICredentials used to authenticate the request.
        /// </summary>
        public ICredentials Credentials { get; }
        /// <summary>
        /// Set only by the token-based constructors; null for Windows logins.
        /// </summary>
        public string TrustedJwtAccessToken { get; }
        public bool AllowUnsecure { get; }
        public bool ForceLegacy { get; }
    }
}
