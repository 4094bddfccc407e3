/*
 * Handles the "windows_auth" extension grant: it authenticates the caller's Windows identity from
 * the current request and issues a token only to administrators. A caller counts as an
 * administrator when in the built-in Administrators role, or when the repository returns an admin
 * identity for the caller's SID or groups. Each failure also overrides the HTTP status: 401 when
 * unauthenticated, 403 for a non-admin and 500 on an exception.
 */
using Duende.IdentityServer.Models;
using Duende.IdentityServer.Validation;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using System.Threading.Tasks;
using VideoOS.IdentityServer.EventLogs;
using VideoOS.IdentityServer.Extensions;
using VideoOS.IdentityServer.Repositories.Interfaces;
using VideoOS.IdentityServer.Services.Interfaces;

namespace VideoOS.IdentityServer.GrantValidators
{
    public class WinAuthGrantValidator : IExtensionGrantValidator
    {
        private readonly HttpContext _httpContext;
        private readonly IWindowsAuthenticationProvider _authenticationProvider;
        private readonly ILogger _logger;
        private readonly IEventLogService _eventLogService;
        private readonly IAdminIdentityRepository _repository;

        public string GrantType => "windows_auth";

        public WinAuthGrantValidator(
            IHttpContextAccessor httpContextAccessor,
            IWindowsAuthenticationProvider authenticationProvider,
            IEventLogService eventLogService,
            ILogger<WinAuthGrantValidator> logger,
            IAdminIdentityRepository repository)
        {
            // The context is read once here, so ValidateAsync works on the request that was
            // current when this instance was created.
            _httpContext = httpContextAccessor.HttpContext;
            _authenticationProvider = authenticationProvider;
            _eventLogService = eventLogService;
            _logger = logger;
            _repository = repository;
        }

        public async Task ValidateAsync(ExtensionGrantValidationContext context)
        {
            try
            {
                var result = await _authenticationProvider.AuthenticateAsync(_httpContext).IgnoreContext();

                if (!result.IsAuthenticated)
                {
                    // An unauthenticated caller gets invalid_client, with the response status
                    // forced to 401.
                    _httpContext.Response.SetHttpStatusCodeOverride(StatusCodes.Status401Unauthorized);
                    context.Result = new GrantValidationResult(TokenRequestErrors.InvalidClient);
                    return;
                }   

                bool isAdministrator = await IsAdmin(result);

                if (isAdministrator)
                {
                    var claimsIdentity = new ClaimsIdentity("Windows");
                    // Only a name claim is added. The subject is the SID and the authentication
                    // method is "wia".
                    claimsIdentity.AddClaim(new Claim(JwtRegisteredClaimNames.Name, result.Name));
                    _logger.LogDebug("Authentication success using grant '{grantType}'", GrantType);
                    await _eventLogService.Log(new UserLoginSuccess(result.Name, result.Sid));
                    context.Result = new GrantValidationResult(result.Sid, "wia", claimsIdentity.Claims);
                }
                else
                {
                    _logger.LogDebug("Authentication failed, reason: User is not administrator");
                    await _eventLogService.Log(new UserNotAdministrator(result.Name, result.Sid));
                    _httpContext.Response.SetHttpStatusCodeOverride(StatusCodes.Status403Forbidden);
                    context.Result = new GrantValidationResult(TokenRequestErrors.InvalidGrant);
                }
            }
            catch (Exception ex)
            {
                // The error is logged and the status forced to 500, and context.Result is left as
                // it was.
                _logger.LogError(ex, "An error occurred during grant validation.");
                _httpContext.Response.SetHttpStatusCodeOverride(StatusCodes.Status500InternalServerError);
            }
        }

        /// <summary>
        /// The built-in Windows Administrator role is checked first, and the repository is queried
        /// only when that check fails.
        /// </summary>
        private async Task<bool> IsAdmin(IAuthenticateResult authenticateResult)
        {
            if (authenticateResult.IsInRole(WindowsBuiltInRole.Administrator))
            {
                return true;
            }

            // The caller's own SID is appended to the group list, so one repository query covers
            // admin entries for the user and for any of their groups. For example, groups [G1, G2]
            // with SID S become [G1, G2, S].
            var groups = new List<string>(authenticateResult.Groups) { authenticateResult.Sid };

            var identities = await _repository.GetAdminIdentitiesAsync(groups);
            // A single returned identity is enough to count as an administrator.
            return identities.Any();
        }
    }
}
