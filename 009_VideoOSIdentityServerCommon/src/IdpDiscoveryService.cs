/*
 * Probes a server address for an OpenID Connect discovery document and returns the parsed
 * configuration together with that address as an IdpInfo. Each public method builds its own HTTP
 * client with a timeout in seconds and passes it to the private probe. The probe appends the
 * well-known path and throws on any status other than OK. The two-scheme methods derive an HTTP
 * and an HTTPS address and probe both in parallel under one linked cancellation source. An HTTPS
 * success cancels the other probe, and the HTTPS result wins when both succeed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using VideoOS.Common.EnvironmentServices.Web;

namespace VideoOS.IdentityServer.Common
{
    public class IdpDiscoveryService : IIdpDiscoveryService
    {
        /// <summary>
        /// Built on first access by Lazy, whose default mode runs the factory at most once even
        /// under concurrent first calls.
        /// </summary>
        public static IdpDiscoveryService Instance => _instance.Value;

        private static readonly Lazy<IdpDiscoveryService> _instance = new Lazy<IdpDiscoveryService>(() =>
        {
            return new IdpDiscoveryService();
        });

        /// <summary>
        /// Validates if provided address is a IdpServer (is there a OpenId .Well-Known endpoint)...
        /// </summary>
        public async Task<IdpInfo> ValidateIdpServer(Uri address, int timeout, CancellationToken cancellationToken)
        {
            var httpClientFactory = new HttpClientFactory();
            var httpClient = httpClientFactory.Create();
            // The timeout argument is read as whole seconds here, while extraTimeoutForHttps in
            // the other methods is in milliseconds.
            httpClient.Timeout = TimeSpan.FromSeconds(timeout);
            return await ValidateIdpServer(httpClient, address, cancellationToken).ConfigureAwait(false);

        }

        /// <summary>
        /// The client and token come from the caller, so the two-scheme methods can run two probes
        /// on one shared client.
        /// </summary>
        private static async Task<IdpInfo> ValidateIdpServer(IHttpClient httpClient, Uri address, CancellationToken cancellationToken)
        {
            // Expand address to well-known endpoint
            var wellKnownAddress = GetWellKnownAddress(address);
            IHttpResponseMessage response = await httpClient.GetAsync(wellKnownAddress, cancellationToken).ConfigureAwait(false);
            // Only an exact 200 counts as success; any other status, including other 2xx codes,
            // falls through to the exception below.
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                var content = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                var idpInfoConfiguration = JsonConvert.DeserializeObject<IdpOpenConfiguration>(content);
                // Address holds the address as passed in, not the well-known URL that was fetched.
                var idpInfo = new IdpInfo
                {
                    IdpConfiguration = idpInfoConfiguration,
                    Address = address,
                };
                return idpInfo;
            }

            throw new Exception("Could not probe idp from " + address);
        }
        /// <summary>
        /// Validate a idp address
        /// </summary>
        public async Task<IdpInfo> ValidateFasterIdpServerOnBothSchemas(Uri address, int timeout, CancellationToken cancellationToken, int extraTimeoutForHttps = 0, int defaultPortHttps = 443)
        {
            var (HttpAddress, HttpsAddress) = MapToAddresses(address, defaultPortHttps);

            IdpInfo httpIdpInfo = null;
            IdpInfo httpsIdpInfo = null;

            var httpClientFactory = new HttpClientFactory();
            var httpClient = httpClientFactory.Create();
            httpClient.Timeout = TimeSpan.FromSeconds(timeout);

            // The linked source lets either probe cancel its sibling without cancelling the
            // caller's token, and a caller cancellation still stops both.
            using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                var tasks = new Task[]
                {
                    Task.Run(async () =>
                        {
                            try
                            {
                                httpIdpInfo = await ValidateIdpServer(httpClient, HttpAddress, cts.Token).ConfigureAwait(false);
                                // An HTTP success does not end the race at once. With a positive
                                // extra delay, HTTPS gets that much more time before cancellation;
                                // with zero, the HTTPS probe runs until it finishes or times out.
                                if (!cts.IsCancellationRequested && extraTimeoutForHttps > 0)
                                {
                                    await Task.Delay(extraTimeoutForHttps, cts.Token).ConfigureAwait(false);
                                    cts.Cancel();
                                }
                            }
                            catch
                            {
                                // Fail - use null
                            }
                        }, cts.Token),
                    Task.Run(async () =>
                        {
                            try
                            {
                                httpsIdpInfo = await ValidateIdpServer(httpClient, HttpsAddress, cts.Token).ConfigureAwait(false);
                                // HTTPS success ends the race immediately by cancelling the HTTP
                                // probe or its grace delay.
                                if (!cts.IsCancellationRequested)
                                {
                                    cts.Cancel();
                                }
                            }
                            catch
                            {
                                // Fail - use null
                            }
                        }, cts.Token)
                };
                try
                {
                    // The bodies catch their own exceptions, so WhenAll only throws when a
                    // Task.Run token was already cancelled before its body started.
                    await Task.WhenAll(tasks).ConfigureAwait(false);
                }
                catch
                {
                    // Ignore - we'll check results later
                }

                // Prioritize HTTPS over HTTP if both are available
                return httpsIdpInfo ?? httpIdpInfo;
            }
        }

        /// <summary>
        /// Validate a idp address with detailed error information
        /// </summary>
        /// <returns>A tuple containing (IdpInfo, HttpException, HttpsException) where IdpInfo is the successful result or null, 
        /// and exceptions contain the specific errors from HTTP and HTTPS attempts respectively</returns>
        public async Task<(IdpInfo IdpInfo, Exception HttpException, Exception HttpsException)> ValidateFasterIdpServerOnBothSchemasWithErrors(Uri address, int timeout, CancellationToken cancellationToken, int extraTimeoutForHttps = 0, int defaultPortHttps = 443)
        {
            var (HttpAddress, HttpsAddress) = MapToAddresses(address, defaultPortHttps);

            IdpInfo httpIdpInfo = null;
            IdpInfo httpsIdpInfo = null;
            Exception httpException = null;
            Exception httpsException = null;

            var httpClientFactory = new HttpClientFactory();
            var httpClient = httpClientFactory.Create();
            httpClient.Timeout = TimeSpan.FromSeconds(timeout);

            using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                var tasks = new Task[]
                {
                    Task.Run(async () =>
                        {
                            try
                            {
                                httpIdpInfo = await ValidateIdpServer(httpClient, HttpAddress, cts.Token).ConfigureAwait(false);
                                if (!cts.IsCancellationRequested && extraTimeoutForHttps > 0)
                                {
                                    await Task.Delay(extraTimeoutForHttps, cts.Token).ConfigureAwait(false);
                                    cts.Cancel();
                                }
                            }
                            catch (Exception ex)
                            {
                                // A cancellation caused by the sibling probe is also recorded
                                // here, so a non-null exception does not by itself mean this
                                // scheme's server failed.
                                httpException = ex;
                            }
                        }, cts.Token),
                    Task.Run(async () =>
                        {
                            try
                            {
                                httpsIdpInfo = await ValidateIdpServer(httpClient, HttpsAddress, cts.Token).ConfigureAwait(false);
                                if (!cts.IsCancellationRequested)
                                {
                                    cts.Cancel();
                                }
                            }
                            catch (Exception ex)
                            {
                                httpsException = ex;
                            }
                        }, cts.Token)
                };
                try
                {
                    await Task.WhenAll(tasks).ConfigureAwait(false);
                }
                catch
                {
                    // Ignore - we'll check results later
                }

                // Prioritize HTTPS over HTTP if both are available
                var result = httpsIdpInfo ?? httpIdpInfo;
                // A result can come with exceptions set: if HTTP fails and HTTPS then succeeds,
                // httpException is set alongside the HTTPS result. All three are null if a probe
                // task was cancelled before its body ran.
                return (result, httpException, httpsException);
            }
        }

        private static (Uri HttpAddress, Uri HttpsAddress) MapToAddresses(Uri address, int defaultHttpsPort)
        {
            var httpAddressBuilder = new UriBuilder(address);
            var isDefault = address.Port == 80 || address.Port == 443;
            httpAddressBuilder.Scheme = Uri.UriSchemeHttp;
            httpAddressBuilder.Port = isDefault ? 80 : address.Port;
            var httpAddress = httpAddressBuilder.Uri;

            // The same builder is reused, so host, path and query carry over and only the scheme
            // and port change.
            httpAddressBuilder.Scheme = Uri.UriSchemeHttps;
            httpAddressBuilder.Port = isDefault ? defaultHttpsPort : address.Port;
            var httpsAddress = httpAddressBuilder.Uri;

            return (httpAddress, httpsAddress);
        }

        private static Uri GetWellKnownAddress(Uri address)
        {
            var uriString = address.ToString();
            uriString = uriString.TrimEnd('/');
            if (!uriString.EndsWith("idp", StringComparison.OrdinalIgnoreCase))
                uriString += "/idp";
            uriString += "/.well-known/openid-configuration";

            return new Uri(uriString);
        }
    }
}
