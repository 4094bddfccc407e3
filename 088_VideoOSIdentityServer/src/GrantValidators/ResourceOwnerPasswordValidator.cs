/*
 * Validates the username/password token grant against ASP.NET Core Identity and turns the sign-in
 * outcome into a grant result and an event-log entry. A success yields the user's Id as subject
 * with "pwd" as the method, unless the account must change its password. Lockouts and bad
 * credentials become invalid_grant results with distinct AuthenticationCodes custom responses.
 */
using Duende.IdentityServer.Models;
using Duende.IdentityServer.Validation;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Entities;
using VideoOS.IdentityServer.EventLogs;
using VideoOS.IdentityServer.Model;
using VideoOS.IdentityServer.Repositories;
using VideoOS.IdentityServer.Services.Interfaces;

namespace VideoOS.IdentityServer.GrantValidators
{
    public class ResourceOwnerPasswordValidator : IResourceOwnerPasswordValidator
    {
        private readonly SignInManager<VmsUser> _signInManager;
        private readonly IEventLogService _eventLogService;
        private readonly VmsUserManager _userManager;
        private readonly ILogger<ResourceOwnerPasswordValidator> _logger;

        public ResourceOwnerPasswordValidator(
            VmsUserManager userManager,
            SignInManager<VmsUser> signInManager,
            IEventLogService eventLogService,
            ILogger<ResourceOwnerPasswordValidator> logger)
        {
            _userManager = userManager;
            _signInManager = signInManager;
            _eventLogService = eventLogService;
            _logger = logger;
        }

        public virtual async Task ValidateAsync(ResourceOwnerPasswordValidationContext context)
        {
            VmsUser user = await _userManager.FindByNameAsync(context.UserName);
            // Captured before PasswordSignInAsync, because a failed attempt can set a new
            // LockoutEnd. Comparing against this earlier value tells a fresh lockout from one that
            // already existed.
            var lockoutEndDate = user?.LockoutEnd;
            // lockoutOnFailure: true makes each wrong password count toward the Identity lockout
            // threshold.
            var result = await _signInManager.PasswordSignInAsync(context.UserName, context.Password, isPersistent: false, lockoutOnFailure: true);
            if (result.Succeeded)
            {
                // The password was correct, but the grant still fails, with ChangePasswordResponse
                // passed as the custom response.
                if (user.ForcePasswordChange)
                {
                    _logger.LogDebug("Authentication failed for user id: ***Redacted***, reason: Need password change");
                    await _eventLogService.Log(new UserNeedPasswordChange(user));
                    context.Result = new GrantValidationResult(
                        TokenRequestErrors.InvalidGrant, null, AuthenticationCodes.ChangePasswordResponse);
                    return;
                }

                _logger.LogDebug("Credentials validated for user id: ***Redacted***");
                await _eventLogService.Log(new UserLoginSuccess(user));
                context.Result = new GrantValidationResult(user.Id, "pwd");
            }
            else if (result.IsLockedOut)
            {
                _logger.LogDebug("Authentication failed for username: ***Redacted***, reason: locked out");
                // UserLockedOut is logged only when the account was not already locked before this
                // attempt. A LockoutEnd that is still in the future means an existing lockout, so
                // no new entry is written.
                if (!lockoutEndDate.HasValue || lockoutEndDate < DateTime.UtcNow)
                {
                    await _eventLogService.Log(new UserLockedOut(user));
                }
                context.Result = new GrantValidationResult(
                    TokenRequestErrors.InvalidGrant, null, AuthenticationCodes.LockedOutResponse);
            }
            else
            {
                _logger.LogDebug("Authentication failed for username: ***Redacted***, reason: invalid credentials");
                // An unknown username writes no event-log entry and gets the same
                // invalid-credentials error as a known one.
                if (user != null)
                {
                    await _eventLogService.Log(new UserLoginFailed(user));
                }
                context.Result = new GrantValidationResult(
                    TokenRequestErrors.InvalidGrant, null, AuthenticationCodes.InvalidCredentialsResponse);
            }
        }
    }
}
