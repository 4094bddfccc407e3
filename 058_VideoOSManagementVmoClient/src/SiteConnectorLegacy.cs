/*
 * Connects to a site over legacy HTTP only. It first tries the address remembered in the site
 * address cache on its own, then races the remaining HTTP addresses in parallel. Every failure,
 * including each HTTPS address, is recorded in one SiteConnectionResultBuilder that all attempts
 * share. The first success stops the waiting on the others. Only a success in the race writes its
 * address back to the cache.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Management.VmoClient
{
    public class SiteConnectorLegacy: ISiteConnectorLegacy
    {
        private readonly ISiteAddressCache _siteAddressCache;
        private readonly ISiteVmoConnector _siteVmoConnector;

        public SiteConnectorLegacy(ISiteAddressCache siteAddressCache, ISiteVmoConnector siteVmoConnector)
        {
            if (siteAddressCache == null)
            {
                throw new ArgumentNullException(nameof(siteAddressCache));
            }
            if (siteVmoConnector == null)
            {
                throw new ArgumentNullException(nameof(siteVmoConnector));
            }
            _siteAddressCache = siteAddressCache;
            _siteVmoConnector = siteVmoConnector;
        }

        public async Task<ISiteConnectionResult> GetSiteConnectionResult(ISiteConnectionInfoWindows siteConnectionInfoWindows, CancellationToken cancellationToken)
        {
            if (siteConnectionInfoWindows == null)
            {
                throw new ArgumentNullException(nameof(siteConnectionInfoWindows));
            }

            var site = siteConnectionInfoWindows.Site;
            var resultBuilder = new SiteConnectionResultBuilder();
            var addressStoredInRegistry = _siteAddressCache.GetSiteAddress(site.Id);

            var addressValidator = new SiteAddressValidator();
            var httpAddresses = addressValidator.FilterHttpAddresses(siteConnectionInfoWindows);
            
            // Every site address that the filter did not return is recorded as an error, so HTTPS
            // addresses appear in the result even though they are never tried.
            siteConnectionInfoWindows.Site.Addresses.Select(x => x.ServerUrl)
                .Where(x => !httpAddresses.Contains(x)).ToList().ForEach(uri => resultBuilder.AddSiteAddressWithError(new SiteAddressWithError(uri, new Exception("HTTPS protocol can't be used for legacy connection"))));
            

            // A site with no version counts as legacy, as does any version lower than
            // ServerVersions.v21_1.
            var legacyMode = site.SiteVersion == null || site.SiteVersion < ServerVersions.v21_1;


            // The remembered address is tried alone, synchronously, only when it is one of the
            // HTTP addresses and ForceLegacy or legacy mode holds. The && short-circuits, so no
            // connection is attempted otherwise.
            if (httpAddresses.Contains(addressStoredInRegistry) && (siteConnectionInfoWindows.ForceLegacy || legacyMode) && TryConnect(addressStoredInRegistry, siteConnectionInfoWindows, resultBuilder))
            {
                return resultBuilder.Build();
            }

            // The remembered address is left out when it was already tried above, so it is not
            // tried twice. Addresses are compared with Uri.Equals.
            var remainingHttpAddress = httpAddresses.Where(x => !x.Equals(addressStoredInRegistry) || !(siteConnectionInfoWindows.ForceLegacy || legacyMode)).ToList();
            // Only this path stores the winning address; a success on the remembered address has
            // already returned without rewriting it.
            if (await TryConnect(remainingHttpAddress, siteConnectionInfoWindows, resultBuilder, cancellationToken).ConfigureAwait(false))
            {
                var result = resultBuilder.Build();
                _siteAddressCache.SetSiteAddress(site.Id, result.ServerAddress);
                return result;
            }

            return resultBuilder.Build();
        }

        /// <summary>
        /// A null client from the connector yields false without an error entry, while any
        /// exception is recorded against this address. The credentials decide between a user login
        /// and the plain legacy call.
        /// </summary>
        private bool TryConnect(Uri address, ISiteConnectionInfoWindows siteConnectionInfoWindows, SiteConnectionResultBuilder resultBuilder)
        {
            try
            {
                Guid siteId = siteConnectionInfoWindows.Site.Id;
                var credentialRetriever = new CredentialRetriever(siteConnectionInfoWindows.Credentials);
                IVmoClient vmoClient;
                
                if (credentialRetriever.ConnectAsUser)
                {
                    vmoClient = _siteVmoConnector.TryConnectLegacyAsUser(siteId, address, credentialRetriever.UserName, credentialRetriever.Password);
                }
                else
                {
                    vmoClient = _siteVmoConnector.TryConnectLegacy(siteId, address);
                }

                if (vmoClient != null)
                {
                    resultBuilder.AddVmoClient(vmoClient);
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                resultBuilder.AddSiteAddressWithError(new SiteAddressWithError(address, ex));
                return false;
            }
        }

        /// <summary>
        /// Each address runs on the thread pool and is wrapped in a task that returns true only for
        /// the attempt that finished first with success. An empty address list gives an empty
        /// array, so FirstOrDefault returns false.
        /// </summary>
        private async Task<bool> TryConnect(System.Collections.Generic.IEnumerable<Uri> addresses, ISiteConnectionInfoWindows siteConnectionInfoWindows, SiteConnectionResultBuilder resultBuilder, CancellationToken cancellationToken)
        {
            using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {

                var result = (await Task.WhenAll(addresses.Select(x => Task.Run(() => TryConnect(x, siteConnectionInfoWindows, resultBuilder), cts.Token)).Select(async tryConnectTask =>
                {
                    try
                    {
                        // Waiting together with the token lets this wrapper stop waiting once another
                        // address has succeeded. It then throws OperationCanceledException, which the
                        // filter below turns into false.
                        await Task.WhenAny(tryConnectTask, Task.Delay(Timeout.Infinite, cts.Token)).ConfigureAwait(false);
                        // For example, with two addresses where the second succeeds first, the
                        // first wrapper throws here and returns false.
                        cts.Token.ThrowIfCancellationRequested();
                        if (await tryConnectTask)
                        {
                            // Cancelling the linked source releases every other wrapper still
                            // waiting in WhenAny.
                            cts.Cancel();
                            return true;
                        }
                        return false;
                    }
                    catch (OperationCanceledException) when (cts.IsCancellationRequested)
                    {
                        return false;
                    }
                })).ConfigureAwait(false)).FirstOrDefault(x => x);

                // Cancellation by the caller throws here even if an address connected.
                cancellationToken.ThrowIfCancellationRequested();
                
                return result;
            }
        }
    }
}
