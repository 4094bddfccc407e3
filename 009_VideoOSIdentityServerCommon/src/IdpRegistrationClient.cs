namespace VideoOS.IdentityServer.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading.Tasks;

    using Newtonsoft.Json;

    using VideoOS.Common.EnvironmentServices.Web;
    using HttpClientFactory = VideoOS.Common.EnvironmentServices.Web.HttpClientFactory;
    using VideoOS.IdentityServer.Common.Model.Responses;

    /// <summary>
    /// Registration client.
    /// </summary>
    public class IdpRegistrationClient : IdpClientBase, IRegistrationClient
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IdpRegistrationClient"/> class.
        /// </summary>
        /// <param name="baseAddress">Base address.</param>
        public IdpRegistrationClient(Uri baseAddress)
            : this(baseAddress, credentials: null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IdpRegistrationClient"/> class.
        /// </summary>
        /// <param name="baseAddress">Base address.</param>
        /// <param name="credentials">IIS credentials to use for requests to local Mobile server.</param>
        public IdpRegistrationClient(Uri baseAddress, ICredentials credentials)
            : this(baseAddress, new HttpClientFactory().Create(CreateClientHandler(credentials)))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IdpRegistrationClient"/> class.
        /// </summary>
        /// <param name="baseAddress">Base address.</param>
        /// <param name="client">Http client to use.</param>
        public IdpRegistrationClient(Uri baseAddress, IHttpClient client)
            : base(baseAddress, client)
        {
        }

        /// <summary>
        /// When no credentials are given the handler authenticates as the current Windows identity.
        /// When credentials are given, only those are used. Unlike the token client, passing
        /// CredentialCache.DefaultCredentials here does not switch UseDefaultCredentials on.
        /// </summary>
        private static HttpClientHandler CreateClientHandler(ICredentials credentials = null)
        {
            return new HttpClientHandler
                       {
                           Credentials = credentials,
                           UseDefaultCredentials = credentials == null
                       };
        }

        /// <summary>
        /// Gets client by ID.
        /// </summary>
        /// <param name="clientId">ID of client.</param>
        /// <returns>A client.</returns>
        public async Task<ClientGetModel> GetClient(string clientId)
        {
            // Input is checked before the admin token is requested, so a bad id costs no round
            // trip to the token endpoint.
            if (string.IsNullOrEmpty(clientId))
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(clientId));
            }

            // The admin token is not cached. Every call through this overload makes a token
            // request and then the client request.
            var accessToken = await this.GetAdminTokenWithRegistrationScope().ConfigureAwait(false);
            return await this.GetClient(accessToken, clientId).ConfigureAwait(false);
        }
        
        /// <summary>
        /// Gets client by ID.
        /// </summary>
        /// <param name="accessToken">A valid access token.</param>
        /// <param name="clientId">ID of client.</param>
        /// <returns>A client.</returns>
        public async Task<ClientGetModel> GetClient(string accessToken, string clientId)
        {
            if (string.IsNullOrEmpty(accessToken))
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(accessToken));
            }

            if (string.IsNullOrEmpty(clientId))
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(clientId));
            }
                    
            // The overload that fetches its own token also goes through these checks, so the id is
            // validated twice on that path.
            return await this.GetClientResponse(accessToken, clientId).ConfigureAwait(false);
        }
        
        /// <summary>
        /// Gets token by use of windows credentials and gets all registered clients.
        /// Note: This method uses windows credentials to get an access token - the registered user needs to be allowed to use this.
        /// </summary>
        /// <returns>Array of registered clients.</returns>
        public async Task<ClientGetModel[]> GetClients()
        {
            // Two requests per call: a Windows-authenticated token request, then the listing.
            var accessToken = await this.GetAdminTokenWithRegistrationScope().ConfigureAwait(false);
            return await this.GetClients(accessToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets all registered clients.
        /// This is a privileged operation, so a valid access token needs to be used that has rights to do so.
        /// </summary>
        /// <param name="accessToken">Access token.</param>
        /// <returns>Array of registered clients.</returns>
        public async Task<ClientGetModel[]> GetClients(string accessToken)
        {
            if (string.IsNullOrEmpty(accessToken))
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(accessToken));
            }
                
            return await this.GetClientsResponse(accessToken).ConfigureAwait(false);
        }
        
        /// <summary>
        /// Register a new OVA as a client with specified scopes and supporting 'client_credential' grant type.
        /// Note: This method uses windows credentials to get an access token - the registered user needs to be allowed to use this.
        /// </summary>
        /// <param name="clientId">Client ID, must be unique.</param>
        /// <param name="clientName">Name displayed when client asks for authorization to access 'protected resource'.</param>
        /// <param name="scopes">Scopes that the client can request access to.</param>
        /// <returns>Response model containing registered client information.</returns>
        public async Task<RegisterClientResponse> RegisterClient(string clientId, string clientName, IEnumerable<string> scopes)
        {
            if (string.IsNullOrEmpty(clientId))
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(clientId));
            }

            // Only null is rejected. An empty scope list is sent to the server as an empty array.
            if (scopes == null)
            {
                throw new ArgumentNullException(nameof(scopes));
            }

            // The token is fetched only after all arguments pass, so a failed check never reaches
            // the server.
            var accessToken = await this.GetAdminTokenWithRegistrationScope().ConfigureAwait(false);
            return await this.RegisterClient(accessToken, clientId, clientName, scopes).ConfigureAwait(false);
        }

        /// <summary>
        /// Register a new OVA as a client with specified scopes and supporting 'client_credential' grant type.
        /// This is a privileged operation, so a valid access token needs to be used that has rights to do so.
        /// </summary>
        /// <param name="accessToken">Access token.</param>
        /// <param name="clientId">Client ID, must be unique.</param>
        /// <param name="clientName">Name displayed when client asks for authorization to access 'protected resource'.</param>
        /// <param name="scopes">Scopes that the client can request access to.</param>
        /// <returns>Response model containing registered client information.</returns>
        public async Task<RegisterClientResponse> RegisterClient(string accessToken, string clientId, string clientName, IEnumerable<string> scopes)
        {
            if (string.IsNullOrEmpty(accessToken))
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(accessToken));
            }

            if (string.IsNullOrEmpty(clientId))
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(clientId));
            }

            if (scopes == null)
            {
                throw new ArgumentNullException(nameof(scopes));
            }

            // The grant type is fixed to client_credentials, and the client is registered with no
            // redirect or post-logout URIs.
            return await this.RegisterClientResponse(accessToken, clientId, clientName, scopes, new List<string> { "client_credentials" }, null, null).ConfigureAwait(false);
        }

        /// <summary>
        /// Register a new client with specified scopes and supporting 'authorization_code'+'refresh_token' grant type.
        /// Note: This method uses windows credentials to get an access token - the registered user needs to be allowed to use this.
        /// </summary>
        /// <param name="clientId">Client ID, must be unique.</param>
        /// <param name="clientName">Name displayed when client asks for authorization to access 'protected resource'.</param>
        /// <param name="scopes">Scopes that the client can request access to.</param>
        /// <param name="redirectUris">Redirect Uris.</param>
        /// <returns>Response model containing registered client information.</returns>
        public async Task<RegisterClientResponse> RegisterAuthorizationCodeClient(string clientId, string clientName, IEnumerable<string> scopes, IEnumerable<string> redirectUris)
        {
            if (string.IsNullOrEmpty(clientId))
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(clientId));
            }

            // Any() enumerates the sequence here, and serialization enumerates it again later. The
            // sequence must yield the same items on every pass.
            if (redirectUris == null || !redirectUris.Any())
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(redirectUris));
            }

            // The redirect URIs are checked before scopes, so when both are invalid the
            // redirectUris error is the one thrown.
            if (scopes == null)
            {
                throw new ArgumentNullException(nameof(scopes));
            }

            var accessToken = await this.GetAdminTokenWithRegistrationScope().ConfigureAwait(false);
            return await this.RegisterAuthorizationCodeClient(accessToken, clientId, clientName, scopes, redirectUris).ConfigureAwait(false);
        }

        /// <summary>
        /// Register a new client with specified scopes and supporting 'authorization_code'+'refresh_token' grant type.
        /// This is a privileged operation, so a valid access token needs to be used that has rights to do so.
        /// </summary>
        /// <param name="accessToken">Access token.</param>
        /// <param name="clientId">Client ID, must be unique.</param>
        /// <param name="clientName">Name displayed when client asks for authorization to access 'protected resource'.</param>
        /// <param name="scopes">Scopes that the client can request access to.</param>
        /// <param name="redirectUris">Redirect Uris.</param>
        /// <returns>Response model containing registered client information.</returns>
        public async Task<RegisterClientResponse> RegisterAuthorizationCodeClient(string accessToken, string clientId, string clientName, IEnumerable<string> scopes, IEnumerable<string> redirectUris)
        {
            if (string.IsNullOrEmpty(accessToken))
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(accessToken));
            }

            if (string.IsNullOrEmpty(clientId))
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(clientId));
            }

            if (redirectUris == null || !redirectUris.Any())
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(redirectUris));
            }

            if (scopes == null)
            {
                throw new ArgumentNullException(nameof(scopes));
            }

            // Grant types are fixed to authorization_code plus refresh_token. No post-logout URIs
            // are registered.
            return await this.RegisterClientResponse(accessToken, clientId, clientName, scopes, new List<string> { "authorization_code", "refresh_token" }, redirectUris, null).ConfigureAwait(false);
        }

        /// <summary>
        /// Register a new OVA as a client with specified scopes and supporting the specified grant types.
        /// Note: This method uses windows credentials to get an access token - the registered user needs to be allowed to use this.
        /// </summary>
        /// <param name="clientId">Client ID, must be unique.</param>
        /// <param name="clientName">Name displayed when client asks for authorization to access 'protected resource'.</param>
        /// <param name="scopes">Scopes that the client can request access to.</param>
        /// <param name="grantTypes">Grant types that the client can request access with.</param>
        /// <param name="redirectUris">Redirect Uris.</param>
        /// <param name="postLogoutRedirectUris">Post logout redirect Uris.</param>
        /// <returns>Response model containing registered client information.</returns>
        public async Task<RegisterClientResponse> RegisterClient(string clientId, string clientName, IEnumerable<string> scopes, IEnumerable<string> grantTypes, IEnumerable<string> redirectUris, IEnumerable<string> postLogoutRedirectUris)
        {
            if (string.IsNullOrEmpty(clientId))
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(clientId));
            }

            if (scopes == null)
            {
                throw new ArgumentNullException(nameof(scopes));
            }

            // Only null is rejected. An empty grant type list passes and is sent as is.
            if (grantTypes == null)
            {
                throw new ArgumentNullException(nameof(grantTypes));
            }

            if (redirectUris == null || !redirectUris.Any())
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(redirectUris));
            }

            // This overload requires at least one post-logout URI, although the shared helper
            // accepts null for it.
            if (postLogoutRedirectUris == null || !postLogoutRedirectUris.Any())
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(postLogoutRedirectUris));
            }

            var accessToken = await this.GetAdminTokenWithRegistrationScope().ConfigureAwait(false);
            return await this.RegisterClient(accessToken, clientId, clientName, scopes, grantTypes, redirectUris, postLogoutRedirectUris).ConfigureAwait(false);
        }

        /// <summary>
        /// Register a new OVA as a client with specified scopes and supporting the specified grant types.
        /// This is a privileged operation, so a valid access token needs to be used that has rights to do so.
        /// </summary>
        /// <param name="accessToken">Access token.</param>
        /// <param name="clientId">Client ID, must be unique.</param>
        /// <param name="clientName">Name displayed when client asks for authorization to access 'protected resource'.</param>
        /// <param name="scopes">Scopes that the client can request access to.</param>
        /// <param name="grantTypes">Grant types that the client can request access with.</param>
        /// <param name="redirectUris">Redirect Uris.</param>
        /// <param name="postLogoutRedirectUris">Post logout redirect Uris.</param>
        /// <returns>Response model containing registered client information.</returns>
        public async Task<RegisterClientResponse> RegisterClient(string accessToken, string clientId, string clientName, IEnumerable<string> scopes, IEnumerable<string> grantTypes, IEnumerable<string> redirectUris, IEnumerable<string> postLogoutRedirectUris)
        {
            if (string.IsNullOrEmpty(accessToken))
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(accessToken));
            }

            if (string.IsNullOrEmpty(clientId))
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(clientId));
            }

            if (scopes == null)
            {
                throw new ArgumentNullException(nameof(scopes));
            }

            if (grantTypes == null)
            {
                throw new ArgumentNullException(nameof(grantTypes));
            }

            if (redirectUris == null || !redirectUris.Any())
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(redirectUris));
            }

            if (postLogoutRedirectUris == null || !postLogoutRedirectUris.Any())
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(postLogoutRedirectUris));
            }

            return await this.RegisterClientResponse(accessToken, clientId, clientName, scopes, grantTypes, redirectUris, postLogoutRedirectUris).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets a admin token that can be used in the registration process.
        /// If a new client needs to be registered (e.g. through 'RegisterClient'), then this token can be sent as the access_token
        /// The current user needs to be allowed to get a token using windows credentials.
        /// </summary>
        /// <returns>Access token.</returns>
        public async Task<string> GetAdminTokenWithRegistrationScope()
        {
            // This request sends no client secret and no Authorization header. It relies on the
            // handler's Windows credentials chosen in CreateClientHandler. The write:client scope
            // is what the token needs for the register and client lookup calls in this class.
            var formContent = new FormUrlEncodedContent(
                new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("grant_type", "windows_auth"),
                        new KeyValuePair<string, string>("scope", "write:client"),
                        new KeyValuePair<string, string>("client_id", "winauthclient")
                    });

            var msg = new HttpRequestMessage(HttpMethod.Post, this.BuildFullUri("/connect/token"))
                          {
                              Content = formContent
                          };

            // Only the access token is kept. Any other field of the token response is dropped.
            var response = await this.SendAndReadContent<TokenResponse>(msg).ConfigureAwait(false);
            return response.Access_Token;
        }

        /// <summary>
        /// Gets all available valid scopes.
        /// </summary>
        /// <returns>Array of scopes.</returns>
        public async Task<string[]> GetAllValidScopes()
        {
            // Unlike the client endpoints, this request carries no bearer token.
            var msg = new HttpRequestMessage(HttpMethod.Get, this.BuildFullUri("api/scopes"));
            var response = await this.SendAndReadContent<BaseResponse<List<string>>>(msg).ConfigureAwait(false);
            // The list is copied into an array for callers. A response without Data would throw
            // here.
            return response.Data.ToArray();
        }
        
        /// <summary>
        /// Single lookup reads the client model directly from the body, not from a Data wrapper as
        /// the list call does.
        /// </summary>
        private async Task<ClientGetModel> GetClientResponse(string accessToken, string clientId)
        {
            // The id is placed into the path as is, so it must be a single path segment without
            // '/', '?' or '#'.
            var msg = new HttpRequestMessage(HttpMethod.Get, this.BuildFullUri($"api/clients/{clientId}"));
            // The token is set on this message rather than on the shared client. Calls with
            // different tokens therefore do not affect each other.
            msg.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

            var response = await this.SendAndReadContent<ClientGetModel>(msg).ConfigureAwait(false);
            return response;
        }
        
        private async Task<ClientGetModel[]> GetClientsResponse(string accessToken)
        {
            var msg = new HttpRequestMessage(HttpMethod.Get, this.BuildFullUri("api/clients"));
            msg.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

            // The list endpoint wraps the array in a BaseResponse, so the clients are read from
            // Data.
            var response = await this.SendAndReadContent<BaseResponse<ClientGetModel[]>>(msg).ConfigureAwait(false);
            return response.Data;
        }

        /// <summary>
        /// Shared PUT for every registration overload. The client id travels only in the URL, not
        /// in the JSON body. postLogoutRedirectUris is null for the fixed grant type overloads.
        /// </summary>
        private async Task<RegisterClientResponse> RegisterClientResponse(string accessToken, string clientId, string clientName, IEnumerable<string> scopes, IEnumerable<string> grantTypes, IEnumerable<string> redirectUris, IEnumerable<string> postLogoutRedirectUris = null)
        {
            // Disposing the request also disposes its JSON content once the response has been
            // read.
            using (var request = new HttpRequestMessage(HttpMethod.Put, this.BuildFullUri($"api/clients/{clientId}")))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

                // Scopes are materialised into an array here. The other sequences are stored as
                // given and enumerated during serialization.
                var registerModel = new RegisterClientModel
                {
                    ClientName = clientName,
                    ClientScopes = scopes.ToArray(),
                    ClientGrantTypes = grantTypes,
                    ClientRedirectUris = redirectUris,
                    PostLogoutRedirectUris = postLogoutRedirectUris
                };
                // JSON is sent UTF-8 encoded with an application/json content type.
                request.Content = new StringContent(JsonConvert.SerializeObject(registerModel), System.Text.Encoding.UTF8, "application/json");

                // The registration result is read from the Data member of the wrapper.
                var response = await this.SendAndReadContent<BaseResponse<RegisterClientResponse>>(request).ConfigureAwait(false);
                return response.Data;
            }
        }
    }
}
