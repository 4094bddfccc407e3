/*
 * Checks bearer tokens from HTTP authorization headers against the identity provider and turns the
 * outcome into an HTTP status plus the claims principal. Each public entry point pulls the token
 * from a header string or a header collection and passes it to ValidateTokenAsync. On first use
 * that method resolves the identity provider address through the address resolver and builds one
 * token handler from the factory. A semaphore makes concurrent first calls create that handler
 * only once, and later calls reuse it. A token that validates must then pass the optional user
 * permission check and carry the managementserver scope.
 */
namespace VideoOS.EventServer.Common.Infrastructure.Authorization
{
    using System;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Net;
    using System.Net.Http.Headers;
    using System.Security.Claims;
    using System.Threading;
    using System.Threading.Tasks;
    using Microsoft.Extensions.Logging;
    using Microsoft.IdentityModel.Tokens;
    using VideoOS.Common.WebSockets;
    using VideoOS.EventServer.Common.Domain.UserValidation;
    using VideoOS.EventServer.Common.Infrastructure.UserValidation;
    using VideoOS.IdentityServer.Common.Handlers;

    // Lack of FQID support in .NET (see TIM-1265)
#pragma warning disable VMSPLATFORM001

    /// <summary>
    /// Class that validates clients through OpenIdToken authorization
    /// </summary>
    public sealed class ClientValidator : IClientValidator, IDisposable, IIdpTokenValidator
    {
        private readonly ILogger _logger;
        private readonly IVmsAddressResolver _vmsAddressResolver;
        private readonly IOpenIdTokenHandlerFactory _openIdTokenHandlerFactory;

        /// <summary>
        /// Created lazily on the first validation and then shared by all calls. It stays null until
        /// the IDP address resolves, so a failed resolve is tried again on the next call.
        /// </summary>
        private IOpenIdTokenHandler _openIdTokenHandler;
        /// <summary>
        /// Single-slot semaphore that lets only one caller build the token handler at a time.
        /// </summary>
        private readonly SemaphoreSlim _openIdTokenHandlerSemaphore = new SemaphoreSlim(1, 1);

        public ClientValidator(
            ILogger logger,
            IVmsAddressResolver vmsAddressResolver,
            IOpenIdTokenHandlerFactory openIdTokenHandlerFactory)
        {
            this._logger = logger;
            this._vmsAddressResolver = vmsAddressResolver;
            this._openIdTokenHandlerFactory = openIdTokenHandlerFactory;
        }

        /// <summary>
        /// Validates JWT OpenId token from authorization header
        /// </summary>
        /// <param name="authorization">Authorization header with bearer token</param>
        public async Task<(HttpStatus status, ClaimsPrincipal claimsPrincipal)> ValidateClientAsync(
            string authorization,
            CancellationToken cancellationToken)
        {
            // A null userValidator skips the connect-permission check, so only the token and its
            // scope decide the result.
            var bearerToken = GetBearerTokenFromAuthorizationHeader(authorization);
            return await this.ValidateTokenAsync(bearerToken, userValidator: null, cancellationToken);
        }

        /// <summary>
        /// Validates JWT OpenId token from authorization header with UserValidator
        /// </summary>
        /// <param name="authorization">Authorization header with bearer token</param>
        /// <param name="userValidator">User validator to use at validation</param>
        public async Task<(HttpStatus status, ClaimsPrincipal claimsPrincipal)> ValidateClientAsync(
            string authorization,
            IUserValidator userValidator,
            CancellationToken cancellationToken)
        {
            var bearerToken = GetBearerTokenFromAuthorizationHeader(authorization);
            return await this.ValidateTokenAsync(bearerToken, userValidator, cancellationToken);
        }

        /// <summary>
        /// Validates JWT OpenId token from headers collection with UserValidator
        /// </summary>
        /// <param name="userValidator">User validator to use at validation</param>
        public async Task<(HttpStatus status, ClaimsPrincipal claimsPrincipal)> ValidateClientAsync(
            NameValueCollection headers,
            IUserValidator userValidator,
            CancellationToken cancellationToken)
        {
            // A missing Authorization entry gives a null token, which returns 401 without
            // contacting the identity provider.
            var bearerToken = GetBearerTokenFromAuthorizationHeader(headers);
            return await this.ValidateTokenAsync(bearerToken, userValidator, cancellationToken);
        }

        /// <summary>
        /// Returns true only when validation ends with 200 OK. Any other status, and any exception
        /// that escapes validation, gives false.
        /// </summary>
        public async Task<bool> IsTokenValidAsync(string authorization, CancellationToken cancellationToken)
        {
            var bearerToken = GetBearerTokenFromAuthorizationHeader(authorization);
            try
            {
                var (httpStatus, _) = await this.ValidateTokenAsync(bearerToken, userValidator: null, cancellationToken);
                return httpStatus.StatusCode == HttpStatusCode.OK;
            }
            catch
            {
                return false;
            }
        }

        /// <param name="token">Bearer token to validate.</param>
        /// <param name="userValidator">User validator to use at validation</param>
        private async Task<(HttpStatus status, ClaimsPrincipal claimsPrincipal)> ValidateTokenAsync(
            string token,
            IUserValidator userValidator,
            CancellationToken cancellationToken)
        {
            ClaimsPrincipal claimsPrincipal = null;
            HttpStatus httpStatus;

            if (token != null)
            {
                try
                {
                    // Double-checked creation. The unlocked test avoids the semaphore once the
                    // handler exists, and the second test inside the lock stops a caller that was
                    // waiting from creating a second handler.
                    if (this._openIdTokenHandler == null)
                    {
                        // The wait honours the cancellation token. A cancellation here is none of
                        // the filtered exception types, so it ends up as 500 below.
                        await this._openIdTokenHandlerSemaphore.WaitAsync(cancellationToken);
                        try
                        {
                            if (this._openIdTokenHandler == null)
                            {
                                // Get the address to the Identity Provider (IDP) from ManagementServer service registry
                                var idpAddress =
                                    await this._vmsAddressResolver.ResolveIdpAddressAsync(5000,
                                        cancellationToken);
                                // Assigned only after the address resolved, within the 5000 ms
                                // given to the resolver. A resolve timeout or error leaves the
                                // field null, so the next call tries again.
                                this._openIdTokenHandler = this._openIdTokenHandlerFactory.Create(idpAddress);
                            }
                        }
                        finally
                        {
                            // Released in finally so that a failed resolve does not leave the
                            // semaphore held and block every later call.
                            this._openIdTokenHandlerSemaphore.Release();
                        }
                    }

                    // The handler reports a bad token either by throwing, which the catch blocks
                    // map, or by returning a null principal.
                    var validatedClaimsPrincipal = await this._openIdTokenHandler.ValidateToken(token, cancellationToken);
                    claimsPrincipal = validatedClaimsPrincipal;

                    if (claimsPrincipal != null)
                    {
                        // A token without a vms_sub_type claim is treated as a user token, and so
                        // is one whose value is exactly user. Any other value skips the subject
                        // and permission check and leaves userId null.
                        var vmsSubTypeClaim = claimsPrincipal?.Claims.FirstOrDefault(c =>
                            c.Type.Equals("vms_sub_type", StringComparison.Ordinal));
                        string userId = null;
                        if (vmsSubTypeClaim == null || vmsSubTypeClaim.Value == "user")
                        {
                            var subject = claimsPrincipal.Claims.FirstOrDefault(c => c.Type == "sub");
                            userId = subject?.Value;

                            // User validation
                            if (userId != null)
                            {
                                // Comparing the nullable result with false makes a null
                                // userValidator skip this branch. Only an explicit false returns
                                // 401, and the principal is still returned with it.
                                if (userValidator?.UserHasConnectPermission(userId) == false)
                                {
                                    // The userValidator was not null, and the user does not have access
                                    httpStatus = new HttpStatus(HttpStatusCode.Unauthorized, "Unauthorized user");
                                    return (httpStatus, claimsPrincipal);
                                }
                            }
                        }

                        // Write a log- debug- entry with the userId and token scopes
                        var scopes = claimsPrincipal!.Claims.Where(c => c.Type == "scope").Select(c => c.Value);
                        // Scope claims are joined with commas only for the debug log. For example,
                        // scopes a and b log as a,b.
                        var scopesLogStr = string.Join(",", scopes);
                        this._logger.LogDebug($"User id: {(userId ?? "None")}", this);
                        this._logger.LogDebug($"Scopes: {scopesLogStr}", this);
                        // Every name in the required list must appear as a scope claim, compared
                        // case-insensitively. With the single entry, a token whose scopes are
                        // openid and ManagementServer passes, while one with only openid does not.
                        var authorized = new[] { "managementserver" }.All(claim =>
                            claimsPrincipal.HasClaim(mc =>
                                mc.Type.Equals("scope", StringComparison.OrdinalIgnoreCase)
                                && mc.Value.Equals(claim, StringComparison.OrdinalIgnoreCase)));

                        // A passing token gets the shared success status. Otherwise the result is
                        // 401 with the message Unauthorized access.
                        httpStatus = authorized
                            ? HttpStatus.Success
                            : new HttpStatus(authorized ? HttpStatusCode.OK : HttpStatusCode.Unauthorized,
                                "Unauthorized access");
                    }
                    else
                    {
                        // A handler that returns no principal without throwing is also treated as
                        // unauthorized.
                        httpStatus = new HttpStatus(HttpStatusCode.Unauthorized, "Unauthorized access. No Claims");
                    }
                }
                catch (Exception ex) when (ex is ArgumentException || ex is SecurityTokenException)
                {
                    // Argument and security token exceptions count as a rejected client and give
                    // 401 with the exception message.
                    httpStatus = new HttpStatus(HttpStatusCode.Unauthorized, $"Unauthorized, error validating client. {ex.Message}");
                }
                catch (Exception ex) when (ex is InvalidOperationException)
                {
                    // InvalidOperationException maps to 503. ObjectDisposedException derives from
                    // it, so a wait on the semaphore after Dispose lands here too.
                    httpStatus = new HttpStatus(HttpStatusCode.ServiceUnavailable, $"ServiceUnavailable, error validating client. {ex.Message}");
                }
                catch (Exception ex)
                {
                    // Any other exception, including cancellation, gives 500 with the full
                    // exception text rather than just its message.
                    httpStatus = new HttpStatus(HttpStatusCode.InternalServerError, $"Unexpected error validating client. {ex}");
                }
            }
            else
            {
                // With no usable bearer token, no network call is made and the principal stays
                // null.
                httpStatus = new HttpStatus(HttpStatusCode.Unauthorized,
                    "Missing Authorization header or missing value prefix (Bearer)Authorization failed");
            }

            return (httpStatus, claimsPrincipal);
        }

        /// <summary>
        /// Gets the bearer token from an authorization header, if present.
        /// </summary>
        private static string GetBearerTokenFromAuthorizationHeader(NameValueCollection headers)
        {
            // GetValues returns null when the header is absent, and the null-conditional carries
            // that through as a null header string. When there are several values, only the first
            // is used.
            var authorization = headers.GetValues("Authorization")?.FirstOrDefault();
            return GetBearerTokenFromAuthorizationHeader(authorization);
        }

        /// <summary>
        /// Gets the bearer token from an authorization header, if present.
        /// </summary>
        private static string GetBearerTokenFromAuthorizationHeader(string authorization)
        {
            string bearerToken = null;
            // TryParse fails for a null or malformed header, and the scheme test ignores case. So
            // bearer abc and Bearer abc both give abc, while Basic abc gives null. A header that
            // holds only the scheme gives a null parameter.
            if (AuthenticationHeaderValue.TryParse(authorization, out var authorizationHeaderValue) &&
                string.Equals(authorizationHeaderValue.Scheme, "Bearer", StringComparison.OrdinalIgnoreCase))
            {
                // Fixes issue with VMS RestClient not prefixing 'Bearer' (defaults to adding 'bearer')
                bearerToken = authorizationHeaderValue.Parameter;
            }

            return bearerToken;
        }

        public void Dispose()
        {
            // Only the semaphore is disposed here. A later call that still has to create the
            // handler fails at the wait.
            this._openIdTokenHandlerSemaphore?.Dispose();
        }
    }

#pragma warning restore VMSPLATFORM001
}
