/*
 * Checks a management server during installation. TryGetManagementServerInfo first asks the
 * server's well-known URIs endpoint for the identity provider and the secure and insecure
 * management addresses. If that yields nothing, it probes a legacy service and builds those
 * addresses itself. TryLoginToCorporate gets a token through IdentityServerClient and then calls
 * Login over a WCF channel from ServerCommandServiceClientHelper. Failures meant for the user
 * become ServerException with a resource message, while an unreachable endpoint gives false.
 * _certificateError is per-instance state that the TLS callback writes and the request code reads
 * afterwards, so concurrent discovery calls on one instance would share it.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using Newtonsoft.Json;
using VideoOS.Common.EnvironmentServices.Web;
using HttpClientFactory = VideoOS.Common.EnvironmentServices.Web.HttpClientFactory;
using VideoOS.Installer.Common.Properties;
using VideoOS.Installer.Logging;
using WebException = VideoOS.Common.EnvironmentServices.Web.WebException;

namespace VideoOS.Installer.Common.Utilities
{
    public class ServerHelper
    {
        /// <summary>
        /// Used only by the legacy probe in VerifyLegacyConnection.
        /// </summary>
        private readonly IWebRequestFactory _webRequestFactory;
        private readonly IHttpClientFactory _httpClientFactory;
        /// <summary>
        /// Reset at the start of each discovery call and set by CustomValidator during the HTTPS
        /// handshake.
        /// </summary>
        private bool _certificateError;

        /// <summary>
        /// The constructor overload picks the user-facing message from the type of the wrapped
        /// exception: authorization failed, certificate not trusted, or token not obtained.
        /// </summary>
        public class ServerException : Exception
        {
            public ServerException(SecurityNegotiationException ex) : base(Resources.ErrorMessage_ServerAuthorizationFailed, ex) { }
            public ServerException(FaultException ex) : base(Resources.ErrorMessage_ServerAuthorizationFailed, ex) { }
            public ServerException(AuthenticationException ex) : base(Resources.ErrorMessage_CertificateNotTrusted, ex) { }
            public ServerException(HttpRequestException ex) : base(Resources.ErrorMessage_CouldNotGetToken, ex) { }

            public ServerException(string message) : base(message) { }
        }

        public ServerHelper() 
            : this(new WebRequestFactory(), new HttpClientFactory())
        {
        }

        public ServerHelper(IWebRequestFactory webRequestFactory, IHttpClientFactory httpClientFactory)
        {
            _webRequestFactory = webRequestFactory;
            // A null httpClientFactory throws here, at construction.
            _httpClientFactory = httpClientFactory ?? throw new ArgumentNullException(nameof(httpClientFactory));
        }

        /// <summary>
        /// Logs in as the user running the installer.
        /// </summary>
        public static bool TryLoginToCorporate(Uri managementServerAddress, Uri identityServerAddress)
            => TryLoginToCorporate(managementServerAddress, identityServerAddress, CredentialCache.DefaultCredentials);

        public static ICredentials ResolveCredentials(string userName, string password)
        {
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
                return CredentialCache.DefaultCredentials;

            string[] splitString = userName.Split('\\');
            if (splitString.Length < 2)
                return new NetworkCredential(userName, password);
            return new NetworkCredential(splitString[1], password, splitString[0]);
        }

        public static bool TryLoginToCorporate(
            Uri managementServerAddress,
            Uri identityServerAddress,
            ICredentials credentials)
        {
            if (managementServerAddress == null)
                throw new ArgumentNullException(nameof(managementServerAddress));
            if (identityServerAddress == null)
                throw new ArgumentNullException(nameof(identityServerAddress));

            LogManager.Write("Try login to " + managementServerAddress);
            if (!identityServerAddress.AbsoluteUri.EndsWith("/", StringComparison.OrdinalIgnoreCase))
            {
                identityServerAddress = new Uri(identityServerAddress.AbsoluteUri + "/");
            }
            LogManager.Write("Getting token from " + identityServerAddress);
            AccessTokenResponse tokenResponse;

            try
            {
                // GetResult blocks this thread and rethrows failures inside the task unwrapped, so
                // an HttpRequestException reaches the handler below.
                tokenResponse = IdentityServerClient.GetTokenAsync(identityServerAddress, credentials).GetAwaiter().GetResult();
            }
            catch (HttpRequestException httpRequestException)
            {
                // Network failures while fetching the token surface with the could-not-get-token
                // message.
                LogManager.Write(httpRequestException);
                throw new ServerException(httpRequestException);
            }
            
            if (tokenResponse != null)
            {
                LogManager.Write("Got access token...");
                // The channel carries the token and is disposed whichever way the login ends.
                using (var channel = ServerCommandServiceClientHelper.CreateClient(managementServerAddress, tokenResponse.AccessToken))
                {
                    try
                    {
                        channel.Login(Guid.NewGuid(), tokenResponse.AccessToken);
                        LogManager.Write("Login success");
                        return true;
                    }
                    catch (SecurityNegotiationException ex)
                    {
                        LogManager.Write(ex);
                        throw new ServerException(ex);
                    }
                    catch (FaultException ex) when (ex.Message.ToUpperInvariant().Contains("VMO61008"))
                    {
                        LogManager.Write(ex);
                        throw new ServerException(ex);
                    }
                    catch (EndpointNotFoundException)
                    {
                        return false;
                    }
                    catch (CommunicationException ex)
                    {
                        LogManager.Write(ex);
                        // A certificate trust failure arrives nested inside a WebException. It is
                        // unwrapped so the user sees the certificate-not-trusted message; anything
                        // else is rethrown as is.
                        if (ex.InnerException is WebException && ex.InnerException.InnerException is AuthenticationException)
                            throw new ServerException(ex.InnerException.InnerException as AuthenticationException);
                        throw;
                    }
                    catch (Exception e)
                    {
                        LogManager.Write(e);
                        throw;
                    }
                }
            }
            // Reached when IdentityServerClient returned null, meaning the identity server
            // answered with a non-success status.
            LogManager.Write("Access token is null, login failed");

            return false;
        }

        /// <summary>
        /// Returns true with addresses from either the JSON reply or the legacy fallback. It
        /// returns false if neither works or the request failed for a reason other than a
        /// certificate. A certificate problem throws ServerException instead.
        /// </summary>
        public bool TryGetManagementServerInfo(Uri managementServerAddress, out ManagementServerInfo managementServerInfo)
        {
            managementServerInfo = null;
            string json = null;
            
            _certificateError = false;
            if (managementServerAddress == null) 
                throw new ArgumentNullException(nameof(managementServerAddress));
            // CustomValidator is the TLS callback, and it records into _certificateError whether
            // the handshake had policy errors.
            using (IHttpClient client = _httpClientFactory.Create(CustomValidator))
            {
                // Setting Path replaces any path in the given address, so only its scheme, host
                // and port are kept.
                Uri uri = new UriBuilder(managementServerAddress) { Path = "/managementserver/.Well-known/uris" }.Uri;

                try
                {
                    // Blocking on Result wraps request failures, including a rejected certificate,
                    // in AggregateException.
                    using (var response = client.GetAsync(uri).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            if (_certificateError)
                                throw new ServerException(new AuthenticationException("Certificate is not trusted"));
                            json = response.Content.ReadAsStringAsync().Result;
                        }
                        else
                        {
                            LogManager.Write(FormattableString.Invariant($"Getting Management Server Info failed, response was Status code = {response.StatusCode}"), TraceEventType.Warning);
                        }
                    }
                }
                catch (AggregateException)
                {
                    // Without a certificate error, the failure is swallowed and json stays null,
                    // so the legacy probe below still runs.
                    if (_certificateError)
                        throw new ServerException(new AuthenticationException("Certificate is not trusted"));
                }
                catch (ServerException)
                {
                    // Lets the certificate ServerException thrown above pass through instead of
                    // being caught by the general handler below.
                    throw;
                }
                catch (Exception ex)
                {
                    // Any other failure returns false and skips the legacy probe.
                    LogManager.Write(ex);
                    return false;
                }
            }

            if (json == null)
            {
                // Fallback for servers without the well-known endpoint. It succeeds when the
                // legacy service answers with 200, 401 or 403.
                if (VerifyLegacyConnection(managementServerAddress))
                {
                    Uri insecureAddress, address;

                    if (String.Compare(managementServerAddress.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        address = managementServerAddress;
                        insecureAddress = new UriBuilder(Uri.UriSchemeHttp, managementServerAddress.Host).Uri;
                    }
                    else
                    {
                        insecureAddress = managementServerAddress;
                        address = new UriBuilder(Uri.UriSchemeHttps, managementServerAddress.Host).Uri;
                    }

                    // Here the identity provider is taken to be at the IDP path of the given
                    // address.
                    var uri =
                        new UriBuilder(managementServerAddress) { Path = "IDP" }.Uri;
                    managementServerInfo = new ManagementServerInfo(uri, insecureAddress, address);
                    return true;
                }

                return false;
            }

            try
            {
                // If a field is missing, new Uri(null) throws, which is caught below and gives
                // false.
                var uris = JsonConvert.DeserializeObject<UrisData>(json);
                managementServerInfo = new ManagementServerInfo(new Uri(uris.IdentityProvider),
                    new Uri(uris.UnsecureManagementServer), new Uri(uris.SecureManagementServer));
                return true;
            }
            catch (Exception ex)
            {
                LogManager.Write(ex);
                return false;
            }
        }

        /// <summary>
        /// Rejects the certificate on any SSL policy error and records that for the discovery code
        /// to check.
        /// </summary>
        private bool CustomValidator(HttpRequestMessage requestMessage, X509Certificate2 certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslErrors)
        {
            _certificateError = sslErrors != System.Net.Security.SslPolicyErrors.None;
            return !_certificateError;
        }

        private bool VerifyLegacyConnection(Uri newManagementServerAddress)
        {
            // Path replaces any path of the given address.
            var url = new UriBuilder(newManagementServerAddress)
            {
                Path = "/ManagementServer/ServiceRegistrationService.svc"
            };

            IWebResponse response = null;
            try
            {
                IWebRequest request = _webRequestFactory.Create(url.Uri);
                // Uses the installer user's credentials, so an authorization reply still shows the
                // service exists.
                request.UseDefaultCredentials = true;
                using (response = request.GetResponse())
                {
                    return CheckResponse(response);
                }

            }
            catch (WebException ex)
            {
                // Error statuses such as 401 or 403 come back as a WebException that carries the
                // response. Connection failures may carry none, and CheckResponse then returns
                // false.
                response = ex.Response;
            }

            return CheckResponse(response);
        }

        /// <summary>
        /// A null or non-HTTP response counts as not present.
        /// </summary>
        private static bool CheckResponse(IWebResponse response)
        {
            //if the return status code is not 200, 403 or 401, the message server does not supports old client
            if (response is IHttpWebResponse httpResponse)
            {
                if (httpResponse.StatusCode == HttpStatusCode.OK ||
                    httpResponse.StatusCode == HttpStatusCode.Forbidden ||
                    httpResponse.StatusCode == HttpStatusCode.Unauthorized)
                {
                    return true;
                }

                LogManager.Write(FormattableString.Invariant($"Response from Management Server indicates it is not present, response was Status code = {httpResponse.StatusCode}"), TraceEventType.Information);
            }
            return false;
        }
    }
}
