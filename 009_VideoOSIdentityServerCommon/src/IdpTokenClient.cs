namespace VideoOS.IdentityServer.Common
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading;
    using System.Threading.Tasks;
    using VideoOS.Common.EnvironmentServices.Web;
    using HttpClientFactory = VideoOS.Common.EnvironmentServices.Web.HttpClientFactory;

    /// <summary>
    /// Identity server token client.
    /// </summary>
    public class IdpTokenClient : IdpClientBase
    {
        /// <summary>
        /// Settings are kept rather than copied, so ClientId is read from them at every request.
        /// </summary>
        private readonly IIdentityServerClientSettings _identityServerClientSettings;

        /// <summary>
        /// Initializes a new instance of the <see cref="IdpTokenClient"/> class.
        /// </summary>
        /// <param name="identityServerClientSettings">Identity server client settings.</param>
        public IdpTokenClient(IIdentityServerClientSettings identityServerClientSettings)
            : this((ICredentials)null, identityServerClientSettings)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IdpTokenClient"/> class.
        /// </summary>
        /// <param name="credentials">IIS credentials to use for requests to local Mobile server.</param>
        /// <param name="identityServerClientSettings">Identity server client settings.</param>
        public IdpTokenClient(ICredentials credentials, IIdentityServerClientSettings identityServerClientSettings)
            : this(credentials, identityServerClientSettings, new HttpClientFactory())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IdpTokenClient"/> class.
        /// </summary>
        /// <param name="credentials">IIS credentials to use for requests to local Mobile server.</param>
        /// <param name="identityServerClientSettings">Identity server client settings.</param>
        /// <param name="httpClientFactory">Factory to create http client.</param>
        internal IdpTokenClient(ICredentials credentials, IIdentityServerClientSettings identityServerClientSettings, IHttpClientFactory httpClientFactory)
             : this(
                 httpClientFactory.Create(CreateClientHandler(credentials)),
                 identityServerClientSettings)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IdpTokenClient"/> class.
        /// </summary>
        /// <param name="client">Http client.</param>
        /// <param name="identityServerClientSettings">Identity server client settings.</param>
        public IdpTokenClient(IHttpClient client, IIdentityServerClientSettings identityServerClientSettings)
            : base(identityServerClientSettings.BaseServerAddress, client)
        {
            this._identityServerClientSettings = identityServerClientSettings ?? throw new ArgumentNullException(nameof(identityServerClientSettings));
        }

        /// <summary>
        /// UseDefaultCredentials is also on when DefaultCredentials is passed explicitly. The check
        /// is a reference comparison against that instance.
        /// </summary>
        private static HttpClientHandler CreateClientHandler(ICredentials credentials = null)
        {
            return new HttpClientHandler
                       {
                           Credentials = credentials,
                           UseDefaultCredentials = (credentials == null || credentials == CredentialCache.DefaultCredentials)
                       };
        }

        /// <summary>
        /// Get a token by validating client credentials with client secret.
        /// </summary>
        /// <param name="secret">Client secret.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Token response.</returns>
        public Task<TokenResponse> ClientCredentialsAuthenticationAsync(string secret, CancellationToken cancellationToken)
        {
            // A null scope means no scope field is posted at all.
            return ClientCredentialsAuthenticationAsync(secret, null, cancellationToken);
        }

        /// <summary>
        /// Get a token by validating client credentials with client secret.
        /// </summary>
        /// <param name="secret">Client secret.</param>
        /// <param name="scope">Scope.</param>
        /// <returns>Token response.</returns>
        public Task<TokenResponse> ClientCredentialsAuthenticationAsync(string secret, string scope)
        {
            return ClientCredentialsAuthenticationAsync(secret, scope, CancellationToken.None);
        }

        /// <summary>
        /// Get a token by validating client credentials with client secret.
        /// </summary>
        /// <param name="secret">Client secret.</param>
        /// <param name="scope">Scope.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Token response.</returns>
        public Task<TokenResponse> ClientCredentialsAuthenticationAsync(string secret, string scope, CancellationToken cancellationToken)
        {
            // These methods are not async, so this exception is thrown synchronously to the caller
            // before any task exists.
            if (string.IsNullOrEmpty(secret))
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(secret));
            }

            var msg = new HttpRequestMessage(HttpMethod.Post, this.BuildFullUri("connect/token"));

            var formValues = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("grant_type", "client_credentials")
            };

            // Only null omits the scope. An empty string is posted as an empty scope field, unlike
            // the Windows grant, which also omits empty.
            if (scope != null)
            {
                formValues.Add(new KeyValuePair<string, string>("scope", scope));
            }

            msg.Content = new FormUrlEncodedContent(formValues);

            // Client id and secret travel in the Authorization header, so neither appears in the
            // form body.
            msg.Headers.Authorization =
                new BasicOpenAuthenticationHeaderValue(this._identityServerClientSettings.ClientId, secret);

            // The send task is returned without awaiting, and the message is not disposed here.
            return SendAndReadContent<TokenResponse>(msg, cancellationToken);
        }

        /// <summary>
        /// Get a token by validating user credentials with Windows Login.
        /// </summary>
        /// <returns>Token response.</returns>
        public Task<TokenResponse> WindowsAuthenticationAsync()
        {
            return WindowsAuthenticationAsync(CancellationToken.None);
        }
        
        /// <summary>
        ///  Get a token by validating user credentials with Windows Login.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Token response.</returns>
        public Task<TokenResponse> WindowsAuthenticationAsync(CancellationToken cancellationToken)
        {
            // A null scope leads to no scope field being posted.
            return WindowsAuthenticationAsync(null, cancellationToken);
        }

        /// <summary>
        /// Get a token by validating user credentials with Windows Login.
        /// </summary>
        /// <param name="scope">Scope.</param>
        /// <returns>Token response.</returns>
        public Task<TokenResponse> WindowsAuthenticationAsync(string scope)
        {
            return WindowsAuthenticationAsync(scope, CancellationToken.None);
        }

        /// <summary>
        /// Get a token by validating user credentials with Windows Login.
        /// </summary>
        /// <param name="scope">Scope.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Token response.</returns>
        public Task<TokenResponse> WindowsAuthenticationAsync(string scope, CancellationToken cancellationToken)
        {
            // The user is identified by the handler's Windows credentials. The form carries only
            // the client id, with no secret.
            var msg = new HttpRequestMessage(HttpMethod.Post, this.BuildFullUri("/connect/token"));

            var formValues = new List<KeyValuePair<string, string>>
                                 {
                                     new KeyValuePair<string, string>("grant_type", "windows_credentials"),
                                     new KeyValuePair<string, string>("client_id", this._identityServerClientSettings.ClientId)
                                 };

            // Null and empty scope are treated alike and both omit the field.
            if (!string.IsNullOrEmpty(scope))
            {
                formValues.Add(new KeyValuePair<string, string>("scope", scope));
            }

            var formContent = new FormUrlEncodedContent(formValues);
            msg.Content = formContent;

            return SendAndReadContent<TokenResponse>(msg, cancellationToken);
        }

        /// <summary>
        /// Get a token by validating user credentials with user name and password.
        /// </summary>
        /// <param name="username">User name.</param>
        /// <param name="password">Password</param>
        /// <returns>Token response.</returns>
        public Task<TokenResponse> ResourceOwnerAuthenticationAsync(string username, string password)
        {
            return ResourceOwnerAuthenticationAsync(username, password, CancellationToken.None);
        }

        /// <summary>
        /// Get a token by validating user credentials with user name and password.
        /// </summary>
        /// <param name="username">User name.</param>
        /// <param name="password">Password</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Token response.</returns>
        public Task<TokenResponse> ResourceOwnerAuthenticationAsync(string username, string password, CancellationToken cancellationToken)
        {
            // Username and password are not checked here. FormUrlEncodedContent writes a null
            // value as an empty field, so rejection is left to the server.
            var formValues = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("grant_type", "password"),
                new KeyValuePair<string, string>("username", username),
                new KeyValuePair<string, string>("password", password),
                new KeyValuePair<string, string>("client_id", this._identityServerClientSettings.ClientId)
            };

            var msg = new HttpRequestMessage(HttpMethod.Post, this.BuildFullUri("/connect/token"))
            {
                Content = new FormUrlEncodedContent(formValues)
            };

            return SendAndReadContent<TokenResponse>(msg, cancellationToken);
        }

        /// <summary>
        /// Authenticate client by refresh token.
        /// </summary>
        /// <param name="jwtRefreshToken">Refresh token.</param>
        /// <returns>Token response.</returns>
        public Task<TokenResponse> RefreshTokenRequestAsync(string jwtRefreshToken)
        {
            return RefreshTokenRequestAsync(jwtRefreshToken, CancellationToken.None);
        }

        /// <summary>
        /// Authenticate client by refresh token.
        /// </summary>
        /// <param name="jwtRefreshToken">Refresh token.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Token response.</returns>
        public Task<TokenResponse> RefreshTokenRequestAsync(string jwtRefreshToken, CancellationToken cancellationToken)
        {
            // A null refresh token is posted as an empty value rather than failing here.
            var formValues = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("grant_type", "refresh_token"),
                new KeyValuePair<string, string>("refresh_token", jwtRefreshToken),
                new KeyValuePair<string, string>("client_id", this._identityServerClientSettings.ClientId)
            };

            var msg = new HttpRequestMessage(HttpMethod.Post, this.BuildFullUri("/connect/token"))
            {
                Content = new FormUrlEncodedContent(formValues)
            };

            return SendAndReadContent<TokenResponse>(msg, cancellationToken);
        }

        /// <summary>
        /// Get a token by validating code, code_verifier, redirectUri and scope.
        /// </summary>
        /// <param name="code">Code</param>
        /// <param name="codeVerifier">Code verifier</param>
        /// <param name="redirectUri">Redirect uri</param>
        /// <param name="scope">Scope</param>
        /// <returns>Token response.</returns>
        public Task<TokenResponse> ExchangeCodeForTokensAsync(string code, string codeVerifier, string redirectUri, string scope)
        {
            return ExchangeCodeForTokensAsync(code, codeVerifier, redirectUri, scope, CancellationToken.None);
        }
        
        /// <summary>
        /// Get a token by validating code, code_verifier, redirectUri and scope.
        /// </summary>
        /// <param name="code">Code</param>
        /// <param name="codeVerifier">Code verifier</param>
        /// <param name="redirectUri">Redirect uri</param>
        /// <param name="scope">Scope</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Token response.</returns>
        public Task<TokenResponse> ExchangeCodeForTokensAsync(string code, string codeVerifier, string redirectUri, string scope, CancellationToken cancellationToken)
        {
            // Every field is always posted, scope included. Null values go out as empty fields.
            var formValues = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("grant_type", "authorization_code"),
                new KeyValuePair<string, string>("code", code),
                new KeyValuePair<string, string>("code_verifier", codeVerifier),
                new KeyValuePair<string, string>("redirect_uri", redirectUri),
                new KeyValuePair<string, string>("scope", scope),
                new KeyValuePair<string, string>("client_id", this._identityServerClientSettings.ClientId)
            };

            var msg = new HttpRequestMessage(HttpMethod.Post, this.BuildFullUri("/connect/token"))
            {
                Content = new FormUrlEncodedContent(formValues)
            };

            return SendAndReadContent<TokenResponse>(msg, cancellationToken);
        }

        /// <summary>
        /// Get a token by validating trusted_access_token and scope.
        /// </summary>
        /// <param name="trustedJwtAccessToken">AcesssToken from trusted wellknown issuer</param>
        /// <param name="scope">Scope</param>
        /// <returns>Token response.</returns>
        public Task<TokenResponse> ExchangeTrustedAccessTokenForTokensAsync(string trustedJwtAccessToken, string scope)
        {
            return ExchangeTrustedAccessTokenForTokensAsync(trustedJwtAccessToken, scope, CancellationToken.None);
        }

        /// <summary>
        /// Get a token by validating trusted_access_token and scope.
        /// </summary>
        /// <param name="trustedJwtAccessToken">AcesssToken from trusted wellknown issuer</param>
        /// <param name="scope">Scope</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Token response.</returns>
        public Task<TokenResponse> ExchangeTrustedAccessTokenForTokensAsync(string trustedJwtAccessToken, string scope, CancellationToken cancellationToken)
        {
            // The grant type and subject token type are the standard token-exchange identifiers.
            // exchange_style is an extra field outside that standard form.
            var formValues = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("grant_type", "urn:ietf:params:oauth:grant-type:token-exchange"),
                new KeyValuePair<string, string>("subject_token", trustedJwtAccessToken),
                new KeyValuePair<string, string>("subject_token_type", "urn:ietf:params:oauth:token-type:access_token"),
                new KeyValuePair<string, string>("exchange_style", "vms_federation"),
                new KeyValuePair<string, string>("scope", scope),
                new KeyValuePair<string, string>("client_id", this._identityServerClientSettings.ClientId)
            };

            var msg = new HttpRequestMessage(HttpMethod.Post, this.BuildFullUri("/connect/token"))
            {
                Content = new FormUrlEncodedContent(formValues)
            };

            return SendAndReadContent<TokenResponse>(msg, cancellationToken);
        }
    }
}
