/*
 * Validates bearer tokens from an Authorization header, given either as a raw string or as a
 * header collection, and maps the outcome to an HTTP status. Both public overloads extract the
 * token and pass it to one shared validation routine. The OpenID token handler is built lazily on
 * the first request that carries a token and is then reused by all later calls. The handler is
 * only usable if its scope check passes, which needs a "managementserver" scope claim.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.Http.Headers;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Tokens;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.WebSockets;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.EventServer.Common.Infrastructure.Authorization
{
    public interface IClientValidation
    {
        /// <summary>
        ///     Validates authorization header value
        /// </summary>
        /// <param name="authorization">Authorization header value</param>
        /// <param name="cancellationToken">cancellation token</param>
        Task<(HttpStatus httpStatus, ClaimsPrincipal claims)> ValidateClientAsync(string authorization, CancellationToken cancellationToken);

        Task<HttpStatus> ValidateClientAsync(NameValueCollection headers, CancellationToken cancellationToken);
    }

    public sealed class ClientValidation : IClientValidation, IDisposable
    {
        private readonly ILogger _logger;
        private readonly IVmsAddressResolver _vmsAddressResolver;
        private readonly IOpenIdTokenHandlerFactory _openIdTokenHandlerFactory;
        private IOpenIdTokenHandler _openIdTokenHandler;
        /// <summary>
        /// Limits handler creation to one caller at a time, so concurrent first requests resolve
        /// the identity provider address only once.
        /// </summary>
        private readonly SemaphoreSlim _openIdTokenHandlerSemaphore = new SemaphoreSlim(1, 1);

        public ClientValidation(
            ILogger logger,
            IVmsAddressResolver vmsAddressResolver,
            IOpenIdTokenHandlerFactory openIdTokenHandlerFactory)
        {
            _logger = logger;
            _vmsAddressResolver = vmsAddressResolver;
            _openIdTokenHandlerFactory = openIdTokenHandlerFactory;
        }

        public async Task<(HttpStatus httpStatus, ClaimsPrincipal claims)> ValidateClientAsync(string authorization, CancellationToken cancellationToken)
        {
            var token = GetBearerTokenFromAuthorizationHeader(authorization);

            return await ValidateTokenAsync(token, cancellationToken);
        }

        public async Task<HttpStatus> ValidateClientAsync(NameValueCollection headers, CancellationToken cancellationToken)
        {
            var token = GetBearerTokenFromAuthorizationHeader(headers);

            // Keeps only the status from the shared routine and drops the claims, because
            // header-based callers only need the status.
            return await ValidateTokenAsync(token, cancellationToken).ContinueWith(result => result.Result.httpStatus, cancellationToken);
        }

        private async Task<(HttpStatus httpStatus, ClaimsPrincipal claims)> ValidateTokenAsync(string token, CancellationToken cancellationToken)
        {
            ClaimsPrincipal claims = null;
            HttpStatus status;

            // A null token covers three cases: a missing header, an unparsable value, or a scheme
            // other than Bearer.
            if (token != null)
            {
                try
                {
                    // Double-checked creation: the outer check skips the semaphore once a handler
                    // exists, and the inner check stops a waiting caller from building a second
                    // one. If resolving or creating throws, the field stays null and the next
                    // request tries again.
                    if (_openIdTokenHandler == null)
                    {
                        await _openIdTokenHandlerSemaphore.WaitAsync(cancellationToken);
                        try
                        {
                            if (_openIdTokenHandler == null)
                            {
                                var issuer = await _vmsAddressResolver.ResolveIdpAddressAsync(5000, cancellationToken);
                                _openIdTokenHandler = _openIdTokenHandlerFactory.Create(issuer);
                            }
                        }
                        finally
                        {
                            _openIdTokenHandlerSemaphore.Release();
                        }
                    }

                    var principal = await _openIdTokenHandler.ValidateToken(token, cancellationToken);

                    claims = principal;

                    if (claims != null)
                    {
                        var userId = claims.Claims.FirstOrDefault(c => c.Type == "sub")?.Value;
                        var scopes = claims.Claims.Where(c => c.Type == "scope").Select(c => c.Value);

                        var userString = string.Join(",", scopes);
                        _logger.LogDebug("User id: " + (userId ?? "None"), this);
                        _logger.LogDebug("Scopes: " + userString, this);

                        var requiredClaims = new List<string>
                        {
                            "managementserver"
                        };
                        // Each required scope must appear as a "scope" claim, compared
                        // case-insensitively. For example, a claim value of "ManagementServer"
                        // passes, while a token whose only scopes are "read" and "write" gets 401.
                        var validation = requiredClaims.All(
                            claim => claims.HasClaim(mc => mc.Type.Equals("scope", StringComparison.OrdinalIgnoreCase)
                                                        && mc.Value.Equals(claim, StringComparison.OrdinalIgnoreCase))
                        );

                        status = validation == false ? new HttpStatus(HttpStatusCode.Unauthorized, "Unauthorized access") : HttpStatus.Success;
                    }
                    else
                    {
                        status = new HttpStatus(HttpStatusCode.Unauthorized, "Unauthorized access. No Claims");
                    }
                }
                catch (Exception ex) when (ex is ArgumentException || ex is SecurityTokenException)
                {
                    status = new HttpStatus(HttpStatusCode.Unauthorized, "Unauthorized, error validating client. " + ex.Message);
                }
                catch (Exception ex) when (ex is InvalidOperationException)
                {
                    status = new HttpStatus(HttpStatusCode.ServiceUnavailable, "ServiceUnavailable, error validating client. " + ex.Message);
                }
                catch (Exception ex)
                {
                    status = new HttpStatus(HttpStatusCode.InternalServerError, $"Unexpected error validating client. {ex}");
                }
            }
            else
            {
                status = new HttpStatus(HttpStatusCode.Unauthorized, "Missing Authorization header or missing value prefix (Bearer)" + "Authorization failed");
            }

            return (status, claims);
        }

        private static string GetBearerTokenFromAuthorizationHeader(NameValueCollection headers)
        {
            // GetValues returns null when the header is absent. The null then fails TryParse, so
            // the result is a null token.
            var authorizationHeader = headers.GetValues("Authorization")?.FirstOrDefault();
            return GetBearerTokenFromAuthorizationHeader(authorizationHeader);
        }

        private static string GetBearerTokenFromAuthorizationHeader(string authorization)
        {
            string token = null;
            // The scheme comparison ignores case, so "bearer abc" yields "abc". "Basic abc" yields
            // null. "Bearer" with no parameter gives a null Parameter, which also ends in 401.
            if (AuthenticationHeaderValue.TryParse(authorization, out var authenticationHeaderValue) && string.Equals(authenticationHeaderValue.Scheme, "Bearer", StringComparison.OrdinalIgnoreCase))
            {
                token = authenticationHeaderValue.Parameter;
            }

            return token;
        }

        public void Dispose()
        {
            // Disposes the semaphore; the token handler it guarded is not disposed here.
            _openIdTokenHandlerSemaphore?.Dispose();
        }
    }
}
