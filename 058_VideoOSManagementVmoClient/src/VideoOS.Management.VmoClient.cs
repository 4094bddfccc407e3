/*
 * Gets a VMO client connection to a site by OAuth, using either token exchange or Windows
 * credentials, and reports outcomes through a SiteConnectionResultBuilder instead of throwing.
 * Both public entry points check the site version and then hand off to one shared flow. That flow
 * sorts the site addresses by scheme, then tries the per-site token cache store, then the address
 * cache, then parallel IDP discovery through ISiteIdpConnector. For the chosen address it builds a
 * token cache against that address's IDP endpoint and asks ISiteVmoConnector for a client. A
 * successful connection is written back to the token cache store, and a discovery success is also
 * written to the address cache, so later calls can stop at an earlier stage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Net;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;
using System.Threading;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// This class will handle connections to site
    /// </summary>
    public class SiteConnectorOAuth : ISiteConnectorOAuth
    {
        /// <summary>
        /// Holds one entry per site with the connected address, token cache and IdpInfo; an entry
        /// that fails to validate or connect is removed on the next call.
        /// </summary>
        private readonly ISiteTokenCacheStore _siteTokenCacheStore;
        private readonly ISiteIdpConnector _siteIdpConnector;
        private readonly ISiteVmoConnector _siteVmoConnector;
        private readonly IClientTokenSettings _clientTokenSettings;
        /// <summary>
        /// Remembers, per site, the address of the last connection found through discovery; it is
        /// read before discovery runs.
        /// </summary>
        private readonly ISiteAddressCache _siteAddressCache;

        /// <summary>
        /// Constructor.
        /// </summary>
        // <param name="siteTokenCacheStore"></param>
        // <param name="siteIdpConnector"></param>
        // <param name="siteVmoConnector"></param>
        // <param name="clientTokenSettings"></param>
        public SiteConnectorOAuth(ISiteTokenCacheStore siteTokenCacheStore, ISiteIdpConnector siteIdpConnector, ISiteVmoConnector siteVmoConnector, IClientTokenSettings clientTokenSettings, ISiteAddressCache siteAddressCache)
        {
            _siteTokenCacheStore = siteTokenCacheStore ?? throw new ArgumentNullException(nameof(siteTokenCacheStore));
            _siteIdpConnector = siteIdpConnector ?? throw new ArgumentNullException(nameof(siteIdpConnector));
            _siteVmoConnector = siteVmoConnector ?? throw new ArgumentNullException(nameof(siteVmoConnector));
            _clientTokenSettings = clientTokenSettings ?? throw new ArgumentNullException(nameof(clientTokenSettings));
            _siteAddressCache = siteAddressCache ?? throw new ArgumentNullException(nameof(siteAddressCache));
        }

        /// <summary>
        /// Method will return Vmo connection to specific site.
        /// </summary>
        /// <param name="siteConnectionInfoTokenExchange"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<ISiteConnectionResult> GetSiteConnectionResult(
            ISiteConnectionInfoTokenExchange siteConnectionInfoTokenExchange,
            CancellationToken cancellationToken)
        {
            if (siteConnectionInfoTokenExchange == null)
            {
                throw new ArgumentNullException(nameof(siteConnectionInfoTokenExchange));
            }

            // Token exchange requires site version v23_3 or later.
            if (siteConnectionInfoTokenExchange.Site.SiteVersion < ServerVersions.v23_3)
            {
                throw new NotSupportedException("Site doesn't support Token Exchange. Please use OAuth Windows flow or legacy flow.");
            }

            return await GetSiteConnectionResultInternal(siteConnectionInfoTokenExchange, cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Method will return Vmo connection to specific site.
        /// </summary>
        /// <param name="siteConnectionInfoWindows"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<ISiteConnectionResult> GetSiteConnectionResult(
            ISiteConnectionInfoWindows siteConnectionInfoWindows,
            CancellationToken cancellationToken)
        {
            if (siteConnectionInfoWindows == null) throw new ArgumentNullException(nameof(siteConnectionInfoWindows));
            // Windows OAuth needs v21_1 or later; a missing version or ForceLegacy also rejects
            // the call and points the caller to the legacy flow.
            if (siteConnectionInfoWindows.ForceLegacy || siteConnectionInfoWindows.Site.SiteVersion == null || siteConnectionInfoWindows.Site.SiteVersion < ServerVersions.v21_1)
            {
                throw new NotSupportedException("Site doesn't support OAuth. Please use legacy flow.");
            }
            return await GetSiteConnectionResultInternal(siteConnectionInfoWindows, cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Method will return Vmo connection to specific site.
        /// </summary>
        /// <param name="siteConnectionInfo"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        private async Task<ISiteConnectionResult> GetSiteConnectionResultInternal(
            ISiteConnectionInfoBase siteConnectionInfo,
            CancellationToken cancellationToken)
        {
            // Connection attempts run in this order: the cached client for the site, then the
            // address remembered from the last good connection, then discovery across the site
            // addresses with a valid scheme. Failures are added to the result instead of being thrown.
            var site = siteConnectionInfo.Site;
            var resultBuilder = new SiteConnectionResultBuilder();
            var addressValidator = new SiteAddressValidator();

            // Recorded first, so every result carries the version, including the early returns.
            resultBuilder.AddSiteVersion(siteConnectionInfo.Site.SiteVersion);
            var (addressesWithValidScheme, addressesWithInvalidScheme) =
                addressValidator.ValidateSchemas(siteConnectionInfo);
            resultBuilder.AddAddressesWithInvalidScheme(addressesWithInvalidScheme);
            // With no usable address, the result holds only the version and the invalid-scheme
            // list: no client and no errors.
            if (addressesWithValidScheme == null || addressesWithValidScheme.Count() == 0)
            {
                return resultBuilder.Build();
            }

            //Check if any VmoClient in SiteCache
            if (_siteTokenCacheStore.Contains(site.Id))
            {
                //VmoClient found, validate that all parameters are correct
                var storeItem = _siteTokenCacheStore.Get(site.Id);
                // A cached entry is reused only if it has a token cache and its address is still
                // among the valid-scheme addresses; for the home site the address check is
                // skipped. If TryConnect fails, its error is already in the builder.
                if (storeItem.TokenCache != null
                    && (storeItem.HomeSite || addressesWithValidScheme.Contains(storeItem.ConnectedAddress))
                    && TryConnect(site.Id, storeItem.ConnectedAddress, storeItem.TokenCache, resultBuilder))
                {
                    return resultBuilder.Build();
                }

                // A stale or failed entry is dropped so later stages can replace it.
                _siteTokenCacheStore.Remove(site.Id);
            }

            // When the cached address is absent or no longer has a valid scheme, this stage is
            // skipped and discovery runs.
            var addressStoredInRegistry = _siteAddressCache.GetSiteAddress(site.Id);
            if (addressesWithValidScheme.Contains(addressStoredInRegistry))
            {
                // Short timeout (useLongTimeout false), since only the one remembered address is
                // probed.
                IdpInfo idpInfo = await GetIdpInfo(addressStoredInRegistry, resultBuilder, cancellationToken)
                       .ConfigureAwait(false);

                if (idpInfo is not null)
                {
                    var tokenCache = CreateTokenCache(addressStoredInRegistry, _clientTokenSettings.GetCalculatedClientId(siteConnectionInfo.Site.SiteVersion), siteConnectionInfo, resultBuilder);

                    if (tokenCache != null)
                    {
                        // On success a new store entry is added, marked as not the home site; the
                        // address cache already holds this address, so it is not rewritten.
                        if (TryConnect(site.Id, addressStoredInRegistry, tokenCache, resultBuilder))
                        {
                            var item = new SiteTokenCacheStoreItem(
                                site.Id, // need site id for releasing
                                site.Addresses.Select(x => x.ServerUrl).ToList(),
                                addressStoredInRegistry,
                                tokenCache,
                                idpInfo,
                                false);

                            _siteTokenCacheStore.Add(item);
                        }

                        // Once a token cache is built, the method returns here whether or not
                        // TryConnect succeeded, so discovery runs only if the IDP lookup or the
                        // token cache creation failed.
                        return resultBuilder.Build();
                    }
                }
                else
                {
                    // When the remembered address yields no IdpInfo, it is recorded as offline,
                    // and the flow falls through to discovery over all addresses.
                    resultBuilder.AddSiteAddressWithError(new SiteAddressWithError(addressStoredInRegistry, new IdpOfflineException("IDP is offline!")));
                }
            }

            // Discovery probes all valid-scheme addresses in parallel with the long timeout.
            var idpInfo1 = await GetFastestIdpInfo(addressesWithValidScheme, resultBuilder,
                    allowUnsecure: siteConnectionInfo.AllowUnsecure, cancellationToken)
                .ConfigureAwait(false);
            if (idpInfo1 == null)
            {
                return resultBuilder.Build();
            }

            // The address reported in IdpInfo is used, and that is the address stored in both
            // caches.
            var address = idpInfo1.Address;
            var tokenCache1 = CreateTokenCache(address, _clientTokenSettings.GetCalculatedClientId(siteConnectionInfo.Site.SiteVersion), siteConnectionInfo, resultBuilder);

            if (tokenCache1 != null && TryConnect(site.Id, address, tokenCache1, resultBuilder))
            {
                var item = new SiteTokenCacheStoreItem(
                    site.Id, // need site id for releasing
                    site.Addresses.Select(x => x.ServerUrl),
                    address,
                    tokenCache1,
                    idpInfo1,
                    false);

                _siteTokenCacheStore.Add(item);
                // Only the discovery path updates the address cache, so the next call can try this
                // address before discovering again.
                _siteAddressCache.SetSiteAddress(site.Id, address);
                return resultBuilder.Build();
            }

            return resultBuilder.Build();
        }

        private ITokenCache CreateTokenCache(Uri address, string clientId, ISiteConnectionInfoBase siteConnectionInfo, ISiteConnectionResultBuilder resultBuilder)
        {
            var uri = new Uri(address, "Idp");
            try
            {
                var isTokenExchange = siteConnectionInfo is ISiteConnectionInfoTokenExchange;
                // Token exchange uses the refresh_token grant with the trusted JWT access token;
                // every other connection info is cast to the Windows type and uses
                // windows_credentials.
                var grantType = siteConnectionInfo is ISiteConnectionInfoTokenExchange
                    ? "refresh_token"
                    : "windows_credentials";
                var identityServerClientSettings = new IdentityServerClientSettings(uri, clientId, grantType);
                IIdentityServerTokenHandler identityServerTokenHandler;
                if (isTokenExchange)
                {
                    var siteConnectionInfoTokenExchange = (ISiteConnectionInfoTokenExchange)siteConnectionInfo;
                    identityServerTokenHandler =
                        new ExchangeTokenHandler(
                            siteConnectionInfoTokenExchange.TrustedJwtAccessToken,
                            identityServerClientSettings);
                }
                else
                {
                    var siteConnectionInfoWindows = (ISiteConnectionInfoWindows)siteConnectionInfo;
                    ICredentials credentials = siteConnectionInfoWindows.Credentials;
                    // Explicit credentials are passed only when GetCredential(null, null) gives a
                    // non-empty user name; otherwise the handler is built without credentials.
                    identityServerTokenHandler = !string.IsNullOrEmpty(credentials.GetCredential(null, null)?.UserName)
                        ? new IdentityServerWindowsTokenHandler(credentials, identityServerClientSettings)
                        : new IdentityServerWindowsTokenHandler(identityServerClientSettings);
                }

                return new TokenCache(
                    identityServerTokenHandler);
            }
            catch (Exception ex)
            {
                // Any failure while building the handler or the cache is recorded against the
                // address, and the null return tells the caller to skip connecting.
                resultBuilder.AddSiteAddressWithError(
                    new SiteAddressWithError(address, ex));
                return null;
            }
        }

        private async Task<IdpInfo> GetIdpInfo(
            Uri address,
            ISiteConnectionResultBuilder resultBuilder,
            CancellationToken cancellationToken)
        {
            try
            {
                // Short timeout; any exception, including the IdpOfflineException mapped by the
                // connector, is recorded and turned into a null result.
                return await _siteIdpConnector.GetIdpInfo(address, false, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                resultBuilder.AddSiteAddressWithError(
                    new SiteAddressWithError(address, ex));
                return null;
            }
        }

        private async Task<IdpInfo> GetFastestIdpInfo(
            IEnumerable<Uri> addresses,
            ISiteConnectionResultBuilder resultBuilder,
            bool allowUnsecure,
            CancellationToken cancellationToken)
        {
            IdpInfo fastestIdpInfo = null;

            // true selects the long discovery timeout for every address.
            var idpResults = (await _siteIdpConnector.GetIdpInfoOrError(addresses, true, allowUnsecure,
                    cancellationToken: cancellationToken)
                .ConfigureAwait(false)).ToList();

            idpResults.ForEach(result =>
            {
                if (result.Error != null)
                {
                    // Lookups that lost the race also land here, each with its TimeoutException
                    // recorded as an error for its URL.
                    resultBuilder.AddSiteAddressWithError(new SiteAddressWithError(result.Url, result.Error));
                    return;
                }

                // GetIdpInfoOrError can still return an HTTP answer after its grace delay when no
                // HTTPS answer arrived; when unsecure is not allowed it is rejected here, and the
                // method returns null.
                if (!allowUnsecure && result.Info != null && result.Info.Address.Scheme.Equals(Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase))
                {
                    resultBuilder.AddSiteAddressWithError(new SiteAddressWithError(result.Url, new UnsecureConnectionNotAllowedException()));
                    return;
                }

                if (result.Info != null)
                {
                    // At most one result carries Info, so this assignment captures the single
                    // winner.
                    fastestIdpInfo = result.Info;
                }
            });

            return fastestIdpInfo;
        }

        private bool TryConnect(Guid siteId, Uri address, ITokenCache tokenCache, ISiteConnectionResultBuilder resultBuilder)
        {
            try
            {
                var client = _siteVmoConnector.TryConnect(siteId, address, tokenCache);
                // A null client means no connection, but no error is recorded; the caller decides
                // the next step from the false result.
                if (client != null)
                {
                    resultBuilder.AddVmoClient(client);
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                // Connection exceptions are kept per address, so the caller sees why each attempt
                // failed.
                resultBuilder.AddSiteAddressWithError(new SiteAddressWithError(address, ex));
                return false;
            }
        }
    }
}
