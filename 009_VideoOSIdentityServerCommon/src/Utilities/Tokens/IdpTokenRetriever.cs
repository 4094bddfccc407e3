/*
 * Gets tokens from the IDP through a browser-based authorization code flow with PKCE.
 * RetrieveTokensAsync builds a sign-in URL carrying a nonce, a state and an S256 code challenge,
 * and opens it in the default browser. RetrieveCodeAsync waits on a loopback HttpListener for the
 * redirect, checks the code and the state, and sends the browser on to a landing page.
 * ExchangeCodeForTokensAsync then trades the code for tokens through IdpTokenClient and checks the
 * nonce in the ID token. Active listeners are kept in a locked set so Dispose can abort any
 * pending wait, and HttpListenerChecker stops the listener when cancellation is requested.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Net.Http;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.IdentityServer.Common.Utilities.ServerValidation;

namespace VideoOS.IdentityServer.Common.Utilities.Tokens
{
    /// <summary>
    /// Handles retrieval of access and refresh tokens from the IDP.
    /// </summary>
    internal sealed class IdpTokenRetriever : IIdpTokenRetriever, IDisposable
    {
        /// <summary>
        /// The scopes requested when retrieving tokens.
        /// </summary>
        public string[] ScopesRequested { get; }

        /// <summary>
        /// Composite format with eight placeholders, filled in order by RetrieveTokensAsync. The
        /// result is appended to _idpUrl, which always ends in a slash.
        /// </summary>
        private const string IdpSignInUrlPath =
            "connect/authorize?response_type=code&nonce={0}&state={1}&code_challenge={2}&code_challenge_method=S256&client_id={3}&scope={4}&redirect_uri={5}&acr_values=idp%3A{6}&culture={7}&prompt=login";

        private const string LoginLandingPagePath = "Identity/Account/LoginSuccess";

        /// <summary>
        /// Used both as the pattern and as the replacement, so any casing of the "/idp/" segment is
        /// rewritten in lower case.
        /// </summary>
        private const string LowerCaseIdpRegexString = "/idp/";

        private readonly string _idpUrl;
        /// <summary>
        /// Holds every listener that is currently waiting for a redirect, so Dispose can abort
        /// them. Access is locked on the set itself.
        /// </summary>
        private readonly HashSet<HttpListener> _listeners;
        private readonly string _scopeRequestedEscaped;

        public IdpTokenRetriever(IIdentityServerClientSettings settings, string[] supportedScopes, string[] requestedScopes)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            if (supportedScopes == null)
            {
                throw new ArgumentNullException(nameof(supportedScopes));
            }

            if (requestedScopes == null)
            {
                throw new ArgumentNullException(nameof(requestedScopes));
            }

            // Keeps only the requested scopes that are also supported, in the requested order. For
            // example, requested {a,b,c} and supported {b,c,d} give {b,c}.
            ScopesRequested = requestedScopes.Where(rs => supportedScopes.Contains(rs)).ToArray();
            // Space-joined and then escaped, so {b,c} becomes "b%20c" in the URL. The unescaped
            // form is sent again later in the code exchange.
            _scopeRequestedEscaped = Uri.EscapeDataString(string.Join(" ", ScopesRequested));
            string idpUrl = settings.BaseServerAddress.AbsoluteUri.ToString();
            // Makes sure the base ends in a slash, so the relative sign-in path is appended rather
            // than merged into the last segment.
            if (idpUrl.Last() != '/')
            {
                idpUrl += "/";
            }

            _idpUrl = Regex.Replace(idpUrl, LowerCaseIdpRegexString, LowerCaseIdpRegexString, RegexOptions.IgnoreCase);
            _listeners = new HashSet<HttpListener>();
        }

        /// <inheritdoc />
        public Task<TokenResponse> RetrieveTokensAsync(IdpTokenClient idpTokenClient, string externalProvider, string clientId)
        {
            return RetrieveTokensAsync(idpTokenClient, externalProvider, clientId, CancellationToken.None);
        }

        /// <inheritdoc />
        public async Task<TokenResponse> RetrieveTokensAsync(IdpTokenClient idpTokenClient,
            string externalProvider,
            string clientId,
            CancellationToken cancellationToken)
        {
            if (idpTokenClient == null)
            {
                throw new ArgumentNullException(nameof(idpTokenClient));
            }

            if (string.IsNullOrEmpty(externalProvider))
            {
                throw new ArgumentNullException(nameof(externalProvider));
            }

            if (string.IsNullOrEmpty(clientId))
            {
                throw new ArgumentNullException(nameof(clientId));
            }

            // Escaped before it goes into the query string, and the escaped value is also passed
            // on to the exchange step.
            clientId = Uri.EscapeDataString(clientId);
            // The "N" format gives 32 hex digits with no hyphens. The same value must come back as
            // the nonce claim of the ID token.
            string nonce = Guid.NewGuid().ToString("N");
            string state = GenerateRandom32ByteDataBase64Url();
            string codeVerifier = GenerateRandom32ByteDataBase64Url();
            // S256 challenge: the verifier's ASCII bytes are hashed with SHA-256 and
            // base64url-encoded without padding, which gives 43 characters for the 32-byte hash.
            // The plain verifier is only sent in the code exchange.
            string codeChallenge = GenerateBase64UrlEncodeNoPadding(Sha256Ascii(codeVerifier));

            // A fresh loopback port is used for each call. The unescaped URI is the listener
            // prefix and the redirect_uri of the exchange, while the encoded copy goes in the
            // sign-in URL.
            string redirectUri = CreateHttpListenerEndpoint();
            string redirectUriEscaped = HttpUtility.UrlEncode(redirectUri);

            // The current UI culture name, such as "en-US", is inserted as is. The invariant
            // culture gives an empty value.
            string cultureEscaped = GrabCulture();

            string idpSignInUrl = _idpUrl + string.Format(CultureInfo.InvariantCulture, IdpSignInUrlPath,
                nonce, state, codeChallenge, clientId, _scopeRequestedEscaped, redirectUriEscaped, externalProvider, cultureEscaped);

            UriBuilder uriBuilder = new UriBuilder(idpTokenClient.BaseAddress);
            // With a base path of "/", the landing page becomes "/Identity/Account/LoginSuccess"
            // on the token client's host.
            uriBuilder.Path = Path.Combine(idpTokenClient.BaseAddress.AbsolutePath, LoginLandingPagePath);
            Uri uri = uriBuilder.Uri;
            string onSuccessRedirectUri = uri.ToString();

            // Completes only after the browser redirects back with a code and a matching state, or
            // after cancellation or Dispose ends the wait.
            string code = await RetrieveCodeAsync(redirectUri, idpSignInUrl, onSuccessRedirectUri, state, cancellationToken).ConfigureAwait(false);

            return await ExchangeCodeForTokensAsync(idpTokenClient, code, codeVerifier, redirectUri, nonce,
                clientId, string.Join(" ", ScopesRequested), cancellationToken).ConfigureAwait(false);
        }

        private async Task<string> RetrieveCodeAsync(string redirectUri, string idpSignInUrl, string onSuccessRedirectUri,
            string state, CancellationToken cancellationToken)
        {
            // Declared outside the try so the finally block can unregister it.
            HttpListener httpListener = null;
            try
            {
                using (httpListener = new HttpListener())
                {
                    // Registered before starting, so Dispose can abort it at any point in the
                    // wait.
                    AddListener(httpListener);

                    HttpListenerChecker httpListenerChecker = new HttpListenerChecker(httpListener);

                    // Starts polling at once. The task runs until ShouldCheckCancel is cleared or
                    // cancellation is seen.
                    Task checkCancelTask = httpListenerChecker.CheckCancel(cancellationToken);

                    // Returns before the port is bound or the browser opens when cancellation was
                    // already requested.
                    cancellationToken.ThrowIfCancellationRequested();

                    // The prefix ends in "/", as HttpListener requires.
                    httpListener.Prefixes.Add(redirectUri);
                    httpListener.Start();

                    // open page where user can login and get code on success
                    Process.Start(new ProcessStartInfo { FileName = idpSignInUrl, UseShellExecute = true, Verb = "open" });

                    // process request (see if it contains code for finish tokens process)
                    HttpListenerContext context = await httpListener.GetContextAsync()
                        .ConfigureAwait(false);
                    // Only the first request that reaches the listener is inspected.
                    string code = context.Request.QueryString["code"];
                    string returnedState = context.Request.QueryString["state"];

                    if (string.IsNullOrEmpty(code))
                    {
                        throw new IdpNullCodeException();
                    }

                    // The state must equal the value generated for this call, which ties the
                    // redirect to this request.
                    if (returnedState != state)
                    {
                        throw new IdpStateMismatchException();
                    }

                    // Redirects the browser to the landing page before the listener stops.
                    ProvideBrowserResponse(context, onSuccessRedirectUri);

                    // Wait a little before closing, so the browser receives the response.
                    await Task.Delay(100, cancellationToken).ConfigureAwait(false);

                    // Stopping first, then clearing the flag, lets the checker loop exit within
                    // about 100 ms, and its task is awaited so it does not outlive the call.
                    httpListener.Stop();
                    httpListenerChecker.ShouldCheckCancel = false;
                    await checkCancelTask.ConfigureAwait(false);
                    return code;
                }
            }
            catch (ObjectDisposedException)
            {
                // When the checker disposed the listener because of cancellation, the caller gets
                // OperationCanceledException. Otherwise the ObjectDisposedException is rethrown.
                cancellationToken.ThrowIfCancellationRequested();

                throw;
            }
            finally
            {
                // Runs on success, failure and cancellation, so the set keeps only listeners that
                // are still waiting.
                RemoveListener(httpListener);
            }
        }

        private static async Task<TokenResponse> ExchangeCodeForTokensAsync(IdpTokenClient idpTokenClient, string code,
            string codeVerifier, string redirectUri, string expectedNonce, string clientId, string scope,
            CancellationToken cancellationToken)
        {
            // An empty code gives a null result without contacting the token endpoint.
            if (string.IsNullOrEmpty(code))
            {
                // No code received, likely due to cancelled flow by pressing X in dialog
                return null;
            }

            TokenResponse result = await idpTokenClient.ExchangeCodeForTokensAsync(code, codeVerifier,
                redirectUri, scope, cancellationToken).ConfigureAwait(false);

            // The refresh, access and ID tokens must all be present, or the exchange counts as
            // failed.
            if (string.IsNullOrEmpty(result.Refresh_Token) || string.IsNullOrEmpty(result.Access_Token) || string.IsNullOrEmpty(result.Id_Token))
            {
                throw new IdpNullTokenException();
            }

            // Reads the ID token without checking its signature, only to take its nonce claim.
            string nonce = new JwtSecurityTokenHandler().ReadJwtToken(result.Id_Token).Claims.FirstOrDefault(c => c.Type == "nonce").Value;

            // A different nonce means the ID token was not issued for this sign-in attempt.
            if (nonce != expectedNonce)
            {
                throw new IdpNonceMismatchException();
            }

            return result;
        }

        private static void ProvideBrowserResponse(HttpListenerContext context, string onSuccessRedirectUri)
        {
            HttpListenerResponse response = context.Response;
            response.Redirect(onSuccessRedirectUri);
            response.Close();
        }

        private static string CreateHttpListenerEndpoint()
        {
            // The port is free when it is probed, and the listener binds it again right after.
            int openPort = GetRandomUnusedPort();

            return $"http://127.0.0.1:{openPort}/";
        }

        private static int GetRandomUnusedPort()
        {
            // Port 0 makes the OS assign a free port, which is read back and then released.
            var listener = new TcpListener(IPAddress.Any, 0);

            // Try to start the listener in order to block the port in a lightweight way
            listener.Start();

            // Get the assigned port
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;

            // Stop the listener, so that it releases the blocked port
            listener.Stop();

            // Return the port
            return port;
        }

        private static string GenerateBase64UrlEncodeNoPadding(byte[] buffer)
        {
            // Don't output padding
            string ret = Convert.ToBase64String(buffer);
            // These replacements turn standard base64 into base64url. For example, 32 bytes give
            // 44 characters ending in one "=", and 43 remain once it is removed.
            ret = ret.Replace("+", "-");
            ret = ret.Replace("/", "_");
            ret = ret.Replace("=", "");

            return ret;
        }

        /// <summary>
        /// Used for both the state and the PKCE verifier. 32 random bytes come out as a
        /// 43-character string.
        /// </summary>
        private static string GenerateRandom32ByteDataBase64Url()
        {
            byte[] randomNumber;
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                randomNumber = new byte[32];
                random.GetBytes(randomNumber);
            }

            return GenerateBase64UrlEncodeNoPadding(randomNumber);
        }

        private static string GrabCulture()
        {
            return Thread.CurrentThread.CurrentUICulture.Name;
        }

        private static byte[] Sha256Ascii(string text)
        {
            // The verifier is base64url text, so its ASCII bytes match its characters one to one.
            byte[] parameters = Encoding.ASCII.GetBytes(text);

            using (SHA256 sha256 = SHA256.Create())
            {
                return sha256.ComputeHash(parameters);
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Aborts every listener still waiting, whatever thread owns it, which ends pending
            // RetrieveCodeAsync calls. The set is not cleared here, because each call's finally
            // block removes its own listener.
            lock (_listeners)
            {
                foreach (HttpListener httpListener in _listeners)
                {
                    httpListener.Abort();
                }
            }
        }

        private void AddListener(HttpListener httpListener)
        {
            lock (_listeners)
            {
                _listeners.Add(httpListener);
            }
        }

        private void RemoveListener(HttpListener httpListener)
        {
            lock (_listeners)
            {
                _listeners.Remove(httpListener);
            }
        }

        /// <summary>
        /// Turns a cancellation token into a stop of the listener, since the listener's wait takes
        /// no token.
        /// </summary>
        private class HttpListenerChecker
        {
            private HttpListener _httpListener;

            public HttpListenerChecker(HttpListener httpListener)
            {
                _httpListener = httpListener;
            }

            public bool ShouldCheckCancel { get; set; }

            public async Task CheckCancel(CancellationToken cancellationToken)
            {
                ShouldCheckCancel = true;

                while (ShouldCheckCancel)
                {
                    // Polls every 100 ms. It uses None so the delay itself never throws on
                    // cancellation.
                    await Task.Delay(100, CancellationToken.None).ConfigureAwait(false);

                    if (cancellationToken.IsCancellationRequested)
                    {
                        // Stop and Dispose make the pending wait end with an exception, which
                        // RetrieveCodeAsync turns into a cancellation.
                        _httpListener.Stop();
                        ((IDisposable)_httpListener).Dispose();
                        break;
                    }
                }
            }
        }
    }
}
