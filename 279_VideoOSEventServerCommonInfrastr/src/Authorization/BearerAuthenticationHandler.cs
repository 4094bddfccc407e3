/*
 * Authenticates ASP.NET Core requests by passing the Authorization header to an injected
 * IClientValidator and turning the returned status and claims into a ticket under the Bearer
 * scheme. A missing header gives no result, while a non-OK status or any thrown exception gives a
 * failure.
 */
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Text.Encodings.Web;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Primitives;

namespace VideoOS.EventServer.Common.Infrastructure.Authorization
{
    public class BearerAuthenticationHandler : AuthenticationHandler<AuthenticationSchemeOptions>
    {
        private const string AuthorizationHeaderName = "Authorization";
        private readonly IClientValidator _clientValidator;

        public BearerAuthenticationHandler(IOptionsMonitor<AuthenticationSchemeOptions> options, ILoggerFactory logger, UrlEncoder encoder, ISystemClock clock, IClientValidator clientValidator) : base(options, logger, encoder, clock)
        {
            _clientValidator = clientValidator;
        }

        protected override async Task<AuthenticateResult> HandleAuthenticateAsync()
        {
            // A missing header returns NoResult rather than Fail, so the request stays
            // unauthenticated without this scheme reporting an error.
            if (!Request.Headers.TryGetValue(AuthorizationHeaderName, out StringValues credentials))
            {
                return AuthenticateResult.NoResult();
            }

            try
            {
                // All header values are passed as received, and CancellationToken.None means
                // validation keeps running even if the request is aborted.
                var (httpResult, claims) = await _clientValidator.ValidateClientAsync(credentials, CancellationToken.None);

                if (httpResult.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    return AuthenticateResult.Fail(string.Empty);
                }

                var ticket = new AuthenticationTicket(claims, BearerAuthentication.AuthenticationSchema);

                return AuthenticateResult.Success(ticket);
            }
            catch(Exception e)
            {
                return AuthenticateResult.Fail(e);
            }
        }
    }
}
