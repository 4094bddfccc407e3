using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Common.Utilities;
using VideoOS.IdentityServer.Common.Utilities.ServerValidation;

namespace VideoOS.IdentityServer.Common
{
    /// <summary>
    ///     Used to validate a Server Uri against securest and unsecure validity.
    /// </summary>
    public class IdpServerValidation : IIdpServerValidation
    {
        /// <summary>
        /// Relative path, resolved against the chosen base Uri, so it lands on the root of the host
        /// and port and replaces any path the server Uri carried.
        /// </summary>
        private const string WellKnownConfigPath = "idp/.well-known/openid-configuration";

        private const int DefaultSixtySecondTimeout = 60;

        /// <summary>
        /// Also used as the "not found" bound for IndexOf in RemoveScheme, where any index above -1
        /// means a scheme separator was found.
        /// </summary>
        private const int UseDefaultPortForScheme = -1;

        private readonly IHttpGet _httpGet;
        private readonly int _timeoutInMilliSeconds;

        private readonly IdpDiscoveryType _idpDiscoveryType;

        /// <summary>
        /// Used to cache previously SSL support checked host and port combinations
        /// </summary>
        private ConcurrentDictionary<string, SslEndpointVerificationResult> _sslVerificationResults;

        /// <summary>
        ///     Initializes a new instance of the <see cref="IdpServerValidation" /> class.
        /// </summary>
        public IdpServerValidation()
            : this(new HttpGet())
        {
            // Default HttpGet
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="IdpServerValidation" /> class.
        /// </summary>
        /// <param name="httpGet">The HTTP get to be utilized.</param>
        public IdpServerValidation(IHttpGet httpGet)
            : this(httpGet, DefaultSixtySecondTimeout, IdpDiscoveryType.Both, new SslVerification())
        {
            // Default Timeout
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="IdpServerValidation" /> class.
        /// </summary>
        /// <param name="httpGet">The HTTP get to be utilized.</param>
        /// <param name="timeoutInSeconds">The timeout in seconds to wait for responses.</param>
        public IdpServerValidation(IHttpGet httpGet, int timeoutInSeconds)
            : this(httpGet, timeoutInSeconds, IdpDiscoveryType.Both, new SslVerification(timeoutInSeconds))
        {
            // Default IdpDiscoveryType.Both
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="IdpServerValidation" /> class.
        /// </summary>
        /// <param name="httpGet">The HTTP get to be utilized.</param>
        /// <param name="idpDiscoveryType">The IDP discovery type.</param>
        public IdpServerValidation(IHttpGet httpGet, IdpDiscoveryType idpDiscoveryType)
            : this(httpGet, DefaultSixtySecondTimeout, idpDiscoveryType, new SslVerification())
        {
            // Default IdpDiscoveryType
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="IdpServerValidation" /> class.
        /// </summary>
        /// <param name="httpGet">The HTTP get to be utilized.</param>
        /// <param name="timeoutInSeconds">The timeout in seconds to wait for responses.</param>
        /// <param name="idpDiscoveryType">The IDP discovery type.</param>
        public IdpServerValidation(IHttpGet httpGet, int timeoutInSeconds, IdpDiscoveryType idpDiscoveryType)
            : this(httpGet, timeoutInSeconds, idpDiscoveryType, new SslVerification(timeoutInSeconds))
        {
            // Default SslVerification
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="IdpServerValidation" /> class.
        /// </summary>
        /// <param name="httpGet">The HTTP get to be utilized.</param>
        /// <param name="timeoutInSeconds">The timeout in seconds to wait for responses.</param>
        /// <param name="idpDiscoveryType">The IDP discovery type.</param>
        /// <param name="sslVerificationWrapper">The SSL verification wrapper.</param>
        public IdpServerValidation(IHttpGet httpGet, int timeoutInSeconds, IdpDiscoveryType idpDiscoveryType, ISslVerification sslVerificationWrapper)
        {
            // Defaults to true so a custom port whose SSL probe times out is still tried over HTTP
            // or HTTPS rather than dropped.
            ContinueOnSslVerificationTimeout = true;

            SslVerification = sslVerificationWrapper;
            _httpGet = httpGet ?? throw new ArgumentNullException(nameof(httpGet));
            // Seconds become milliseconds for the HTTP calls; a 60 second timeout gives 60000.
            _timeoutInMilliSeconds = timeoutInSeconds * 1000;
            _idpDiscoveryType = idpDiscoveryType;
            // Keyed by "host:port" and kept for the life of this instance, so a port probed once
            // is never probed again, even for another server in the same batch.
            _sslVerificationResults = new ConcurrentDictionary<string, SslEndpointVerificationResult>();
        }

        /// <summary>
        /// The SSL verification instance used in verifying the Ssl status of Idp endpoints.
        /// </summary>
        public ISslVerification SslVerification { get; }

        /// <summary>
        /// If an Ssl verification of a custom port times out then, by default, ContinueOnSslVerificationTimeout 
        /// will assume that the endpoint is valid. Set this value to false to break discovery if an Ssl verification times out.
        /// </summary>
        public bool ContinueOnSslVerificationTimeout { get; set; }

        /// <summary>
        ///     Validates the specified server against an unsecure and secure endpoint, determining validity of each (https/http);
        ///     given the servers IdpDiscoveryType.
        /// </summary>
        /// <param name="serverUri">The server URI.</param>
        /// <returns>Task with IdpServerInformation of unsecure and secure details.</returns>
        /// <exception cref="ArgumentNullException">serverUri.</exception>
        /// <exception cref="ArgumentException">Must be absolute Uri</exception>
        /// <exception cref="ArgumentException">Must be absolute Uri - serverUri.</exception>
        public Task<IIdpServerInformation> ValidateIdpServerAsync(Uri serverUri)
        {
            return ValidateIdpServerAsync(serverUri, CancellationToken.None);
        }

        /// <summary>
        ///     Validates the specified server against an unsecure and secure endpoint, determining validity of each (https/http);
        ///     given the servers IdpDiscoveryType.
        /// </summary>
        /// <param name="serverUri">The server URI.</param>
        /// <param name="cancellationToken">The cancellation token to cancel task.</param>
        /// <returns>Task with IdpServerInformation of unsecure and secure details.</returns>
        /// <exception cref="ArgumentNullException">serverUri.</exception>
        /// <exception cref="ArgumentException">Must be absolute Uri</exception>
        /// <exception cref="ArgumentException">Must be absolute Uri - serverUri.</exception>
        public Task<IIdpServerInformation>
            ValidateIdpServerAsync(Uri serverUri, CancellationToken cancellationToken)
        {
            return ValidateIdpServerWithCancellationAsync(serverUri, cancellationToken);
        }

        /// <summary>
        ///     Validates the specified server Uris against an unsecure and secure endpoint, determining validity of each
        ///     (https/http);
        ///     given the servers IdpDiscoveryType.
        /// </summary>
        /// <param name="serverUriList">The server URI list.</param>
        /// <returns>Task with IdpServerInformation list of unsecure and secure details.</returns>
        /// <exception cref="ArgumentNullException">serverUri.</exception>
        public Task<List<IIdpServerInformation>>
            ValidateIdpServerAsync(Uri[] serverUriList)
        {
            return ValidateIdpServerAsync(serverUriList, CancellationToken.None);
        }

        /// <summary>
        ///     Validates the specified server Uris against an unsecure and secure endpoint, determining validity of each
        ///     (https/http);
        ///     given the servers IdpDiscoveryType.
        /// </summary>
        /// <param name="serverUriList">The server URI list.</param>
        /// <param name="cancellationToken">The cancellation token to cancel task.</param>
        /// <returns>Task with IdpServerInformation list of unsecure and secure details.</returns>
        /// <exception cref="ArgumentNullException">serverUri.</exception>
        public async Task<List<IIdpServerInformation>>
            ValidateIdpServerAsync(Uri[] serverUriList, CancellationToken cancellationToken)
        {
            // Duplicates are removed before the fan-out so the same endpoint is not validated
            // twice concurrently.
            List<Uri> uniqueUriList = RetrieveUniqueValues(serverUriList);

            // Results are added as each server finishes, so the list order follows completion
            // time, not the input order.
            var servers = new List<IIdpServerInformation>();
            await Task.WhenAll(uniqueUriList.Select(async uri =>
            {
                IIdpServerInformation value = await ValidateIdpServerWithCancellationAsync(uri, cancellationToken).ConfigureAwait(false);
                // The lambdas can resume on different thread-pool threads, and List is not
                // thread-safe, hence the lock.
                lock (servers)
                    servers.Add(value);
            })).ConfigureAwait(false);
            return servers;
        }

        /// <summary>
        ///     Validates the specified server Uris against a unsecure and secure endpoint, and runs a delegate method.
        /// </summary>
        /// <param name="serverUriList">The server URI list.</param>
        /// <param name="idpServerDelegate">The delegate method to use. If True, cancels the total request on the first true.</param>
        /// <exception cref="ArgumentNullException">serverUri.</exception>
        public async Task ValidateIdpServerAsync(Uri[] serverUriList, Func<IIdpServerInformation, bool> idpServerDelegate)
        {
            // Checked before any work starts, so a null delegate fails fast instead of inside the
            // concurrent lambdas.
            if (idpServerDelegate == null) throw new ArgumentNullException(nameof(idpServerDelegate));

            using (var cancellationTokenSource = new CancellationTokenSource())
            {
                var previousToken = _httpGet.CancelToken;
                try
                {
                    // The shared HTTP client takes the same token, so cancelling on the first
                    // accepted server also stops the HTTP calls still in flight for the others.
                    _httpGet.CancelToken = cancellationTokenSource.Token;  // This token needs to be outside of the Task.WhenAll unless the call errors.

                    await Task.WhenAll(RetrieveUniqueValues(serverUriList)
                        .Select(async uri =>
                        {
                            IIdpServerInformation value = await
                                ValidateIdpServerWithCancellationAsync(uri, cancellationTokenSource.Token).ConfigureAwait(false);

                            // Once another server has been accepted, later results are dropped
                            // here and the delegate is not called for them.
                            cancellationTokenSource.Token.ThrowIfCancellationRequested();

                            // Several tasks can finish at once, so the delegate may be called
                            // concurrently and more than once with true before cancellation takes
                            // effect.
                            if (idpServerDelegate(value))
                                cancellationTokenSource.Cancel();
                        })).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                { }
                finally
                {
                    _httpGet.CancelToken = previousToken;
                }
            }

            // The null call tells the delegate that the search is over, whether a server was
            // accepted or not.
            idpServerDelegate.Invoke(null);
        }

        private async Task<IIdpServerInformation> ValidateIdpServerWithCancellationAsync(Uri serverUri, CancellationToken cancellationToken)
        {
            if (serverUri == null) throw new ArgumentNullException(nameof(serverUri));
            if (!serverUri.IsAbsoluteUri) throw new ArgumentException(FormattableString.Invariant($"Must be absolute Uri"), nameof(serverUri));

            // Built from the Uri as given, before any scheme is added, so the result reports the
            // caller's original value.
            var idpServerInformation = new IdpServerInformation(_idpDiscoveryType, serverUri);

            // A Uri without an http or https scheme is read as a bare host; HTTPS is added so the
            // UriBuilder calls below have a host and port to work with.
            if (!serverUri.HasValidScheme())
                serverUri = new Uri(Uri.UriSchemeHttps + "://" + serverUri);

            // The secure check runs first, so its IdpConfiguration and ValidatedServerUri take
            // precedence; the unsecure check only fills them when they are still unset.
            await ValidateCertificateAgainstIdpServiceAsync(serverUri, idpServerInformation, cancellationToken).ConfigureAwait(false);
            await ValidUnsecureEndpointExistsAgainstIdpServiceAsync(serverUri, idpServerInformation, cancellationToken).ConfigureAwait(false);

            return idpServerInformation;
        }

        private static List<Uri> RetrieveUniqueValues(Uri[] serverUriList)
        {
            if (serverUriList == null) throw new ArgumentNullException(nameof(serverUriList));

            var uriUnique = new List<string>();
            var unique = new List<Uri>();
            foreach (var u in serverUriList)
            {
                if (u == null) continue;
                var uri = u;

                if (!uri.HasValidScheme())
                {
                    // Cleans any leftover text before "://" off the scheme-less Uri before HTTPS
                    // is put in front.
                    string withoutProtocol = RemoveScheme(uri);
                    uri = new Uri(Uri.UriSchemeHttps + "://" + withoutProtocol);
                }

                string key = RemoveScheme(uri);

                if (uriUnique.Contains(key)) continue;

                unique.Add(uri);
                uriUnique.Add(key);
            }

            return unique;
        }

        private static string RemoveScheme(Uri uri)
        {
            // Uri.ToString() keeps the port and path, so the key still tells "host:80" and
            // "host:81" apart.
            string withoutProtocol = uri.ToString();
            int indexOfProtocol = withoutProtocol.IndexOf("://", StringComparison.Ordinal);
            if (indexOfProtocol > UseDefaultPortForScheme)
                withoutProtocol = withoutProtocol.Substring(indexOfProtocol + 3);
            return withoutProtocol;
        }

        private async Task ValidateCertificateAgainstIdpServiceAsync(Uri serverUri, IdpServerInformation idpServerInformation, CancellationToken cancellationToken)
        {
            // SecureIdpValidated stays false when the secure side is skipped, so callers can tell
            // "not tried" from "tried and failed".
            if (_idpDiscoveryType == IdpDiscoveryType.Unsecure) return;

            idpServerInformation.SecureIdpValidated = true;

            var secureIdp = new UriBuilder(serverUri) { Scheme = Uri.UriSchemeHttps };

            if (serverUri.IsDefaultPort)
            {
                // Lets UriBuilder omit the port so the HTTPS default port is used, rather than
                // carrying over the default port of the original scheme, such as 80.
                secureIdp.Port = -1;  // This allows the scheme to set the port
            }
            else
            {
                // A custom port is probed at TCP level first; when the probe rejects it, the HTTPS
                // request is skipped and SecureIdpAvailable keeps its unset value.
                idpServerInformation.ContainsCustomPort = true;
                if (!await ValidateNonStandardPortAsync(idpServerInformation, secureIdp.Uri, true, cancellationToken).ConfigureAwait(false))
                    return;
            }

            try
            {
                IHttpGetResult certificateCheck = await _httpGet
                    .GetResponseAsync(new Uri(secureIdp.Uri, WellKnownConfigPath), _timeoutInMilliSeconds)
                    .ConfigureAwait(false);

                // An invalid certificate is reported through IsValidCertificate rather than an
                // exception, so the configuration is still read in that case.
                idpServerInformation.IdpConfiguration = JsonConvert.DeserializeObject<IdpOpenConfiguration>(certificateCheck.Response);
                idpServerInformation.ValidCertificate = certificateCheck.IsValidCertificate;
                idpServerInformation.SecureIdpAvailable = certificateCheck != null;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception)
            {
                // If there is an exception it is not valid
                idpServerInformation.SecureIdpAvailable = false;
            }

            // An HTTPS endpoint that answers always takes the place of any earlier value as the
            // validated Uri.
            if (idpServerInformation.SecureIdpAvailable)
                idpServerInformation.ValidatedServerUri = secureIdp.Uri;
        }

        private async Task ValidUnsecureEndpointExistsAgainstIdpServiceAsync(Uri serverUri, IdpServerInformation idpServerInformation, CancellationToken cancellationToken)
        {
            // Mirrors the secure check: UnsecureIdpValidated records that HTTP was actually
            // attempted.
            if (_idpDiscoveryType == IdpDiscoveryType.Secure) return;

            idpServerInformation.UnsecureIdpValidated = true;

            // Despite its name, this builder holds the plain HTTP address.
            var secureIdp = new UriBuilder(serverUri) { Scheme = Uri.UriSchemeHttp };

            if (serverUri.IsDefaultPort)
            {
                secureIdp.Port = -1;  // This allows the scheme to set the port
            }
            else
            {
                idpServerInformation.ContainsCustomPort = true;
                if (!await ValidateNonStandardPortAsync(idpServerInformation, secureIdp.Uri, false, cancellationToken).ConfigureAwait(false))
                    return;
            }

            try
            {
                IHttpGetResult unsecureCheck = await _httpGet
                    .GetResponseAsync(new Uri(secureIdp.Uri, WellKnownConfigPath), _timeoutInMilliSeconds)
                    .ConfigureAwait(false);

                if (unsecureCheck != null)
                {
                    // ReSharper disable once UnusedVariable
                    string unNeededObject = unsecureCheck.Response;
                }

                // The secure response's configuration wins, and this one is used only when HTTPS
                // gave none.
                if (idpServerInformation.IdpConfiguration == null && unsecureCheck != null && unsecureCheck.Response != null)
                {
                    idpServerInformation.IdpConfiguration = JsonConvert.DeserializeObject<IdpOpenConfiguration>(unsecureCheck.Response);
                }

                idpServerInformation.UnsecureIdpAvailable = unsecureCheck != null;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception)
            {
                // If there is an exception it is not valid
                idpServerInformation.UnsecureIdpAvailable = false;
            }

            // HTTP becomes the validated address only when HTTPS did not already provide one.
            if (idpServerInformation.ValidatedServerUri == null && idpServerInformation.UnsecureIdpAvailable)
                idpServerInformation.ValidatedServerUri = secureIdp.Uri;

        }

        private async Task<bool> ValidateNonStandardPortAsync(IdpServerInformation idpServerInformation, Uri uriToValidate, bool isSecure, CancellationToken cancellationToken)
        {
            // With no verifier, custom ports are allowed through unchecked.
            if (SslVerification == null)
            {
                // Cannot verify
                return true;
            }

            string uriHostPort = $"{uriToValidate.Host}:{uriToValidate.Port}";
            
            SslEndpointVerificationResult verificationResult = SslEndpointVerificationResult.NotVerified;
            if (_sslVerificationResults.TryGetValue(uriHostPort, out SslEndpointVerificationResult attemptedResult))
            {
                verificationResult = attemptedResult;
            }
            
            // The result is written onto the server information only on a fresh probe. A cached
            // result still steers the decision but leaves SecureSslVerification or
            // UnsecureSslVerification unset.
            if (verificationResult == SslEndpointVerificationResult.NotVerified)
            {
                // The probe runs on a dedicated thread so cancellation can abort a blocking TCP
                // connect or TLS handshake.
                verificationResult = await new VerifyEndpointSupportsSslThread(SslVerification, uriToValidate).Run(cancellationToken).ConfigureAwait(false);
                // Concurrent validations of the same host and port can each miss the cache and
                // probe it; the last write wins.
                _sslVerificationResults[uriHostPort] = verificationResult;
                
                if (isSecure)
                {
                    idpServerInformation.SecureSslVerification = verificationResult;
                }
                else
                {
                    idpServerInformation.UnsecureSslVerification = verificationResult;
                }
            }

            // A timeout bypasses the secure and unsecure rules below when
            // ContinueOnSslVerificationTimeout is set.
            if (verificationResult == SslEndpointVerificationResult.TimedOut && ContinueOnSslVerificationTimeout)
            {
                return true;
            }

            // Only allow a secure call if the port supports Ssl (with a valid or invalid certificate)
            //  - otherwise further calls will time out.
            if (isSecure)
            {
                if (verificationResult == SslEndpointVerificationResult.SslSupported
                    || verificationResult == SslEndpointVerificationResult.SslSupportedInvalidCertificate)
                {
                    return true;
                }
            }

            // Do not allow non-secure call if port supports secure
            if (!isSecure && verificationResult == SslEndpointVerificationResult.SslNotSupported)
            {
                return true;
            }

            // Results such as EndpointNotFound, InvalidHostName and UnknownResponse block both
            // schemes.
            return false;
        }

        /// <summary>
        /// Wrapper for threaded operation
        /// </summary>
        private class VerifyEndpointSupportsSslThread : AsyncThread<SslEndpointVerificationResult>
        {
            private const string ThreadName = "SSL Verification";

            private readonly ISslVerification _sslVerification;
            private readonly Uri _uriToValidate;

            /// <summary>
            /// AboveNormal priority helps the probe finish within its own timeout while many
            /// validations run at once.
            /// </summary>
            public VerifyEndpointSupportsSslThread(ISslVerification sslVerification, Uri uriToValidate) : base(ThreadPriority.AboveNormal, ThreadName)
            {
                _sslVerification = sslVerification;
                _uriToValidate = uriToValidate;
            }

            public override Task<SslEndpointVerificationResult> Run()
            {
                return Run(CancellationToken.None);
            }

            public override Task<SslEndpointVerificationResult> Run(CancellationToken cancellationToken)
            {
                try
                {
                    return Run(() => _sslVerification.VerifyEndpointSupportsSsl(_uriToValidate), cancellationToken);
                }
                catch (AggregateException ae)
                {
                    // Any aggregated failure becomes UnknownResponse; that result blocks both
                    // schemes unless it is treated like a timeout.
                    ae.Handle(e => true);
                    return Task.FromResult(SslEndpointVerificationResult.UnknownResponse);
                }
            }
        }
    }
}
