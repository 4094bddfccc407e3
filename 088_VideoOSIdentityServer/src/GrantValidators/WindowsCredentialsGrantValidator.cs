/*
 * Handles the "windows_credentials" extension grant: any caller that the Windows authentication
 * provider reports as authenticated gets a token, with no administrator check. The subject is the
 * Windows SID, the method is "wia" and a name claim is added. An unauthenticated caller gets
 * invalid_client, with the HTTP status overridden to 401.
 */
using System.Security.Claims;
using Duende.IdentityServer.Models;
using Duende.IdentityServer.Validation;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using VideoOS.IdentityServer.EventLogs;
using VideoOS.IdentityServer.Extensions;
using VideoOS.IdentityServer.Services.Interfaces;
using System.Threading.Tasks;

namespace VideoOS.IdentityServer.GrantValidators
{
    public class WindowsCredentialsGrantValidator : IExtensionGrantValidator
    {
        private readonly IEventLogService _eventLoggerService;
        private readonly IWindowsAuthenticationProvider _authenticationProvider;
        private readonly HttpContext _httpContext;
        private readonly ILogger<WindowsCredentialsGrantValidator> _logger;

        public string GrantType => "windows_credentials";

        public WindowsCredentialsGrantValidator(
            IHttpContextAccessor httpContextAccessor,
            IWindowsAuthenticationProvider authenticationProvider,
            IEventLogService eventLogService, 
            ILogger<WindowsCredentialsGrantValidator> logger)
        {
            _authenticationProvider = authenticationProvider;
            _eventLoggerService = eventLogService;
            _logger = logger;
            // HttpContext is read once in the constructor, so this instance works on the request
            // that was current when it was created.
            _httpContext = httpContextAccessor.HttpContext;
        }

        public async Task ValidateAsync(ExtensionGrantValidationContext context)
        {
            // Unlike in WinAuthGrantValidator, an exception from the provider is not caught here
            // and propagates out of ValidateAsync.
            var authenticateResult = await _authenticationProvider.AuthenticateAsync(_httpContext).IgnoreContext();

            if (!authenticateResult.IsAuthenticated)
            {
                _httpContext.Response.SetHttpStatusCodeOverride(StatusCodes.Status401Unauthorized);
                context.Result = new GrantValidationResult(TokenRequestErrors.InvalidClient);
                return;
            }

            var claimsIdentity = new ClaimsIdentity("Windows");
            claimsIdentity.AddClaim(new Claim(JwtRegisteredClaimNames.Name, authenticateResult.Name));
            _logger.LogDebug("Authentication success using grant '{grantType}'", GrantType);
            // The success event is written before the result is set, so an exception from the
            // event log leaves no grant result.
            await _eventLoggerService.Log(new UserLoginSuccess(authenticateResult.Name, authenticateResult.Sid));
            context.Result = new GrantValidationResult(authenticateResult.Sid, "wia", claimsIdentity.Claims);
        }
    }
}
