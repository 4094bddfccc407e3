/*
 * Talks to an identity server over HTTP: it gets access tokens from the connect/token endpoint,
 * registers clients with a PUT to api/clients/{id}, and lists scopes from api/scopes. Each request
 * URI is built by BuildFullUri against the base address, and each request goes through
 * SendAndReadContent, which returns the body text or throws UnsuccessfulHttpStatusException on a
 * non-success status. The RegisterClient overload without a token first gets a write:client token
 * through the windows_auth grant, then calls the overload that takes a token. One HttpClient
 * serves every call and is disposed together with this object.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VideoOS.IdentityServer.Common
{
    public class IdentityServerClient : IRegistrationClient, IDisposable
    {
        private readonly Uri _baseAddress;
        /// <summary>
        /// Owned by this instance: Dispose disposes it even when the caller supplied it through the
        /// constructor.
        /// </summary>
        private readonly HttpClient _client;
        private bool disposedValue;

        /// <summary>
        /// With null credentials the handler falls back to the current user's default credentials;
        /// see CreateClientHandler.
        /// </summary>
        public IdentityServerClient(Uri baseAddress) : this(baseAddress, (ICredentials)null) { }

        public IdentityServerClient(Uri baseAddress, ICredentials credentials) : 
            this(baseAddress, new HttpClient(CreateClientHandler(credentials))) { }

        public IdentityServerClient(Uri baseAddress, HttpClient client)
        {
            if (baseAddress == null)
            {
                throw new ArgumentNullException("baseAddress");
            }

            // A null client is replaced by one whose handler uses default credentials, so _client
            // is never null after construction.
            _client = client ?? new HttpClient(CreateClientHandler());

            _baseAddress = baseAddress;
        }

        /// <summary>
        /// UseDefaultCredentials is true only when credentials is null, so explicit credentials
        /// take the place of the current user's.
        /// </summary>
        private static HttpClientHandler CreateClientHandler(ICredentials credentials = null)
        {
            return new HttpClientHandler
            {
                Credentials = credentials,
                UseDefaultCredentials = credentials == null
            };
        }

        public async Task<RegisterClientResponse> RegisterClient(string clientId, string clientName, IEnumerable<string> scopes)
        {
            if (string.IsNullOrEmpty(clientId))
            {
                throw new ArgumentException("Value cannot be null or empty.", "clientId");
            }

            if (scopes == null)
            {
                throw new ArgumentNullException("scopes");
            }

            // These are two round trips, and a failure in the first one throws before any PUT is
            // sent.
            var accessToken = await IdentityServerGetTokenWithRegisterClientScope().ConfigureAwait(false);
            return await RegisterClient(accessToken, clientId, clientName, scopes).ConfigureAwait(false);
        }

        public async Task<RegisterClientResponse> RegisterClient(string accessToken, string clientId, string clientName, IEnumerable<string> scopes)
        {
            if (string.IsNullOrEmpty(accessToken))
            {
                throw new ArgumentException("Value cannot be null or empty.", "accessToken");
            }

            if (string.IsNullOrEmpty(clientId))
            {
                throw new ArgumentException("Value cannot be null or empty.", "clientId");
            }

            if (scopes == null)
            {
                throw new ArgumentNullException("scopes");
            }

            // The client id goes in the path, and the JSON body holds the name and the scopes,
            // with the scopes enumerated once into an array.
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Put, BuildFullUri($"api/clients/{clientId}"));
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
            request.Content = new StringContent(JsonConvert.SerializeObject(new RegisterClientModel
            {
                ClientName = clientName,
                ClientScopes = scopes.ToArray()
            })
            , Encoding.UTF8, "application/json");

            var responseContent = await SendAndReadContent(request).ConfigureAwait(false);
            // The registration result is taken from the Data property of the wrapping response
            // object.
            return JsonConvert.DeserializeObject<BaseResponse<RegisterClientResponse>>(responseContent).Data;
        }

        public async Task<string> GetClientCredentialsAsync(string clientId, string secret, string scope)
        {
            if (string.IsNullOrEmpty(clientId))
            {
                throw new ArgumentException("Value cannot be null or empty.", "clientId");
            }

            if (string.IsNullOrEmpty(secret))
            {
                throw new ArgumentException("Value cannot be null or empty.", "secret");
            }

            if (string.IsNullOrEmpty(scope))
            {
                throw new ArgumentException("Value cannot be null or empty.", "scope");
            }

            // Client-credentials grant: the id and secret go into the Authorization header value
            // and the scope goes into the form body.
            var request = new HttpRequestMessage(HttpMethod.Post, BuildFullUri("connect/token"));

            var values = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("grant_type", "client_credentials"),
                new KeyValuePair<string, string>("scope", scope)
            };

            request.Content = new FormUrlEncodedContent(values);
            request.Headers.Authorization = new BasicOpenAuthenticationHeaderValue(clientId, secret);

            var responseContent = await SendAndReadContent(request).ConfigureAwait(false);
            // Only the access_token field of the JSON reply is returned, and every other token
            // field is dropped.
            return JObject.Parse(responseContent)["access_token"].Value<string>();
        }
        public async Task<string> IdentityServerGetTokenWithRegisterClientScope()
        {
            // No Authorization header is set, so this grant depends on the HttpClientHandler
            // sending the credentials chosen in CreateClientHandler.
            HttpContent hc = new FormUrlEncodedContent(
                        new List<KeyValuePair<string, string>>
                        {
                            new KeyValuePair<string, string>("grant_type", "windows_auth"),
                            new KeyValuePair<string, string>("scope", "write:client"),
                            new KeyValuePair<string, string>("client_id", "winauthclient")
                        });
            // The leading slash does no harm because BuildFullUri trims it, so this resolves the
            // same way as connect/token.
            HttpRequestMessage tr = new HttpRequestMessage(HttpMethod.Post, BuildFullUri("/connect/token")) { Content = hc };
            var responseContent = await SendAndReadContent(tr).ConfigureAwait(false);
            return JObject.Parse(responseContent)["access_token"].Value<string>();
        }
        public async Task<string[]> IdentityServerGetAllValidScopes()
        {
            HttpRequestMessage tr = new HttpRequestMessage(HttpMethod.Get, BuildFullUri("api/scopes"));
            var responseContent = await SendAndReadContent(tr).ConfigureAwait(false);
            return JsonConvert.DeserializeObject<BaseResponse<List<string>>>(responseContent).Data.ToArray();
        }

        private async Task<string> SendAndReadContent(HttpRequestMessage request)
        {
            // The using block disposes the response after the body has been read or the exception
            // has been raised.
            using (var response = await _client.SendAsync(request).ConfigureAwait(false))
            {
                if (!response.IsSuccessStatusCode)
                {
                    // This call always throws, so the read below runs only for success codes.
                    await ThrowUnsuccessfulHttpStatusException(response.RequestMessage, response).ConfigureAwait(false);
                }

                var responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                return responseContent;
            }
        }

        private static async Task<UnsuccessfulHttpStatusException> ThrowUnsuccessfulHttpStatusException(HttpRequestMessage requestMessage, HttpResponseMessage response)
        {
            // For example, a 404 gives "Response code does not indicate success: NotFound (404).".
            string message = string.Format("Response code does not indicate success: {0} ({1}).",
                response.StatusCode.ToString(), (int)response.StatusCode);

            var exception = await UnsuccessfulHttpStatusException.CreateExceptionFromResponse(
                requestMessage, response, message).ConfigureAwait(false);
            // The exception is thrown rather than returned, so the Task never completes with a
            // result.
            throw exception;
        }

        private Uri BuildFullUri(string path)
        {
            var uriPath = _baseAddress.AbsolutePath;
            var segment = new Uri(path, UriKind.Relative).ToString();
            var combinedPath = Path.Combine(uriPath, segment.TrimStart('/'));
            return new UriBuilder(_baseAddress) { Path = combinedPath }.Uri;
        }


        protected virtual void Dispose(bool disposing)
        {
            // disposedValue makes repeated Dispose calls do nothing.
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_client != null)
                    {
                        _client.Dispose();
                    }
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
