/*
 * Looks up identity provider (IDP) information for one site address or for many, and turns the
 * failure responses it recognises into IdpOfflineException. GetIdpInfo checks a single address
 * through the injected discovery service. GetIdpInfoOrError runs GetIdpInfo for every address in
 * parallel under one linked cancellation source, and the first acceptable answer cancels the rest,
 * so at most one entry comes back with an IdpInfo. GetFastestIdpInfo picks out that entry. The
 * _locker field is shared by all concurrent lookups on the instance and decides, one lookup at a
 * time, which lookup wins.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Exceptions;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// This class will handle connections to site
    /// </summary>
    public class SiteIdpConnector : ISiteIdpConnector
    {
        private readonly IIdpDiscoveryService _idpDiscoveryService;
        /// <summary>
        /// These values are passed unchanged to ValidateIdpServer; the short one is the default and
        /// useLongTimeout selects the long one.
        /// </summary>
        private const int IdpDiscoTimeout = 3;
        private const int LongIdpDiscoTimeout = 300;

        /// <summary>
        /// Held while a finished lookup tests and sets the shared cancellation, so two lookups
        /// finishing together cannot both be taken as the winner.
        /// </summary>
        private readonly object _locker = new object();

        /// <summary>
        /// Constructor.
        /// </summary>
        // <param name="idpDiscoveryService"></param>
        public SiteIdpConnector(IIdpDiscoveryService idpDiscoveryService)
        {
            _idpDiscoveryService = idpDiscoveryService;
        }


        /// <summary>
        /// Method is get IDP information from site API
        /// </summary>
        /// <param name="address"></param>
        /// <param name="useLongTimeout"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<IdpInfo> GetIdpInfo(Uri address, bool useLongTimeout, CancellationToken cancellationToken)
        {
            if (address == null)
            {
                throw new ArgumentNullException(nameof(address));
            }

            int timeout = useLongTimeout ? LongIdpDiscoTimeout : IdpDiscoTimeout;

            try
            {
                var info = await _idpDiscoveryService
                    .ValidateIdpServer(address, timeout, cancellationToken).ConfigureAwait(false);

                // A server that answers but does not report OAuth support is treated the same as
                // an unreachable one.
                if (!info.IsOAuthSupported)
                {
                    throw new IdpOfflineException("IDP is offline!");
                }

                return info;
            }
            catch (NotFoundException)
            {
                // Not-found, unauthorized, forbidden and server-error responses all become
                // IdpOfflineException; any other exception, cancellation included, propagates
                // unchanged.
                throw new IdpOfflineException("IDP is offline!");
            }
            catch (UnauthorizedException)
            {
                throw new IdpOfflineException("IDP is offline!");
            }
            catch (ForbiddenException)
            {
                throw new IdpOfflineException("IDP is offline!");
            }
            catch (InternalServerErrorException)
            {
                throw new IdpOfflineException("IDP is offline!");
            }
        }

        /// <summary>
        /// Method returns IDP information from list of URL.
        /// </summary>
        /// <param name="addresses"></param>
        /// <param name="useLongTimeout"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<IdpInfo> GetFastestIdpInfo(IEnumerable<Uri> addresses, bool useLongTimeout, bool allowUnsecure, CancellationToken cancellationToken)
        {
            var idpDiscoveryResults = (await GetIdpInfoOrError(addresses, useLongTimeout, allowUnsecure, cancellationToken).ConfigureAwait(false)).ToList();  // ToList triggers the evaluation of the enumerable

            // Results keep the order of the input addresses, but only the winning lookup carries a
            // non-null Info, so this returns the winner, or null when no lookup answered
            // acceptably.
            return idpDiscoveryResults.Select(x => x.Info).FirstOrDefault(y => y is not null);
        }

        /// <summary>
        /// Method returns IDP information or the error for each URL in the list.
        /// </summary>
        /// <param name="addresses"></param>
        /// <param name="useLongTimeout"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<IEnumerable<(Uri Url, IdpInfo Info, Exception Error)>> GetIdpInfoOrError(IEnumerable<Uri> addresses,
            bool useLongTimeout, bool allowUnsecure, CancellationToken cancellationToken)
        {
            if (addresses == null)
            {
                throw new ArgumentNullException(nameof(addresses));
            }

            if (addresses.Count() == 0)
            {
                throw new InvalidArgumentException("Collection addresses can not be empty!");
            }

            // Linked to the caller's token, so either the caller or the first winning lookup can
            // stop all remaining lookups and grace delays.
            using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

            // Each address gets its own Task.Run lookup; the second Select wraps it in a task that
            // does not throw and always yields a (Url, Info, Error) triple.
            var idpInfoTasks =
                addresses.Select(x => (Url: x, IdpInfoTask: Task.Run(() => GetIdpInfo(x, useLongTimeout, cts.Token), cts.Token)))
                    .Select(async x =>
                    {
                        // Outcome for lookups that lose the race or are cancelled: no info, with a
                        // TimeoutException as the error.
                        var timeoutResult = (Url: x.Url, Info: (IdpInfo)null, Error: (Exception)new TimeoutException());

                        try
                        {
                            var idpInfo = await x.IdpInfoTask.ConfigureAwait(false);
                            var secondAttempt = false;
                            lock (_locker)
                            {
                                // An HTTPS answer, or any answer when allowUnsecure is set, wins
                                // at once if nobody has won yet; cancelling cts makes every other
                                // lookup end with timeoutResult.
                                if (!cts.IsCancellationRequested && (idpInfo.Address.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase) || allowUnsecure))
                                {
                                    cts.Cancel();
                                    return (x.Url, Info: idpInfo, (Exception)null);
                                }

                                // An HTTP answer that arrives while unsecure is not allowed does
                                // not win at once but gets a delayed second chance.
                                if (!cts.IsCancellationRequested)
                                {
                                    secondAttempt = true;
                                }
                            }

                            if (secondAttempt)
                            {
                                // If another lookup wins during these 2000 ms, cts cancels the
                                // delay and the catch below returns timeoutResult. Example: HTTP
                                // answers at 100 ms and HTTPS at 900 ms, so HTTPS cancels cts and
                                // the HTTP entry ends as a timeout.
                                await Task.Delay(2000, cts.Token).ConfigureAwait(false);

                                // We delayed a bit to give any https addresses a chance to return
                                lock (_locker)
                                {
                                    // If no https address made an answer (i.e., no timeout) - return the result.
                                    // Note that timeouts give no result since the IdpInfo will be null.
                                    if (!cts.IsCancellationRequested)
                                    {
                                        cts.Cancel();
                                        return (x.Url, Info: idpInfo, (Exception)null);
                                    }
                                }
                            }

                            // Reached when another lookup had already won before this one
                            // finished.
                            return timeoutResult;
                        }
                        catch (OperationCanceledException) when (cts.IsCancellationRequested)
                        {
                            return timeoutResult;
                        }
                        catch (Exception ex)
                        {
                            // Any other failure, such as IdpOfflineException from GetIdpInfo, is
                            // reported for its address instead of being thrown.
                            return (x.Url, Info: (IdpInfo)null, Error: ex);
                        }
                    });

            // WhenAll keeps the input order, and the wrapped tasks swallow cancellation, so a
            // cancellation by the caller surfaces only through the check after this line.
            var idpResults = (await Task.WhenAll(idpInfoTasks).ConfigureAwait(false)).ToList();

            // Check whether was the token cancelled
            cancellationToken.ThrowIfCancellationRequested();


            return idpResults;
        }
    }
}
