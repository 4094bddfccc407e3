/*
 * Completes an external sign-in by reading the principal that the external cookie scheme stored,
 * matching it to a local user by provider scheme and subject key, and either creating that user or
 * refreshing its claims. FilterClaims and EnsureNameClaim normalise the external claims, and the
 * same normalised set is used for both the create and the update path. After that it rejects
 * locked-out accounts, ends a session held by a different subject and signs in the local user with
 * the external session id. It then removes the external cookie and redirects to the return URL
 * that the Challenge page stored. The external cookie must be read before it is signed out,
 * because every later step depends on what it holds.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Duende.IdentityServer;
using Duende.IdentityServer.Events;
using IdentityModel;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.Extensions.Logging;
using VideoOS.IdentityServer.Entities;
using VideoOS.IdentityServer.EventLogs;
using VideoOS.IdentityServer.Filters;
using VideoOS.IdentityServer.Helper;
using VideoOS.IdentityServer.Repositories;
using VideoOS.IdentityServer.Repositories.Interfaces;
using VideoOS.IdentityServer.Services.Interfaces;

namespace VideoOS.IdentityServer.Areas.Identity.Pages.ExternalLogin
{
    /// <summary>
    /// Anonymous access lets a caller who is not yet signed in to the application reach this page.
    /// </summary>
    [AllowAnonymous]
    [IdentityPageExceptionFilter]
    public class Callback : PageModel
    {
        private readonly ILogger<Callback> _logger;
        private readonly VmsUserManager _userManager;
        private readonly IEventLogService _eventLogService;
        private readonly IAuthenticationSchemeProvider _schemes;
        private readonly ILoginProviderRepository _loginProviderRepository;

        public Callback(
            ILogger<Callback> logger,
            VmsUserManager userManager,
            IEventLogService eventLogService,
            IAuthenticationSchemeProvider schemes,
            ILoginProviderRepository loginProviderRepository)
        {
            _logger = logger;
            _userManager = userManager;
            _eventLogService = eventLogService;
            _schemes = schemes;
            _loginProviderRepository = loginProviderRepository;
        }

        public async Task<IActionResult> OnGetAsync()
        {
            // Returns null when the external cookie is missing, has no "scheme" item or has no
            // "sub" claim; all three cases end in the exception below.
            var info = await GetExternalLoginInfoAsync();

            if (info == null)
            {
                throw new InvalidOperationException("Error loading external login information.");
            }

            // The guard avoids building the claim strings when debug logging is off.
            if (_logger.IsEnabled(LogLevel.Debug))
            {
                var externalClaims = info.Principal.Claims.Select(c => $"{c.Type}: {c.Value}");
                _logger.LogDebug("External claims: {@claims}", externalClaims);
            }

            var user = await _userManager.FindByLoginAsync(info.LoginProvider, info.ProviderKey, "Claims");

            if (user == null)
            {
                // On a first login a user is provisioned and then loaded again by login, so the
                // event is logged with the stored user.
                var result = await AutoProvisionUserAsync(info);
                if (!result.Succeeded)
                {
                    throw new InvalidOperationException(string.Join(", ", result.Errors.Select(e => e.Description)));
                }

                user = await _userManager.FindByLoginAsync(info.LoginProvider, info.ProviderKey);
                await _eventLogService.Log(new AutoProvisionedUserCreated(user));
            }
            else
            {
                // The timestamp is saved so that an update event is logged only when
                // UpdateUserClaims returned a user whose ModifiedDate changed.
                var modifiedDateBefore = user.ModifiedDate;

                user = await _userManager.UpdateUserClaims(user, ExternalClaims(info), info);

                if (modifiedDateBefore != user.ModifiedDate)
                    await _eventLogService.Log(new AutoProvisionedUserUpdated(user));
            }

            // The lockout check runs after provisioning or claim update, so a locked user's claims
            // are still refreshed. The external cookie is removed so that any retry has to start
            // again from Challenge.
            if (_userManager.IsUserLockedOut(user))
            {
                await HttpContext.SignOutAsync(IdentityConstants.ExternalScheme);
                return RedirectToPage("/Account/LoginError", new { error = "ErrorLockAccount" });
            }

            // FilterClaims drops "sid" from the stored claims, so the external session id reaches
            // the local sign-in only through this extra claim.
            var additionalLocalClaims = new List<Claim>();
            var sid = info.Principal.Claims.FirstOrDefault(x => x.Type == JwtClaimTypes.SessionId);
            if (sid != null)
            {
                additionalLocalClaims.Add(new Claim(JwtClaimTypes.SessionId, sid.Value));
            }

            // IdentityProvider is taken from the "scheme" item that Challenge placed in the
            // authentication properties.
            var isuser = new IdentityServerUser(user.Id)
            {
                DisplayName = user.UserName,
                IdentityProvider = info.AuthenticationProperties.Items["scheme"],
                AdditionalClaims = additionalLocalClaims
            };

            // Check if the session was established by another user (different sub claim). If so, cancel that session.
            var originalSubClaim = User.FindFirstValue(JwtClaimTypes.Subject);

            // If nobody was signed in, the value is null and nothing is cancelled; if the same
            // subject signs in again, the existing session is kept.
            if (originalSubClaim != null && originalSubClaim != user.Id)
            {
                await HttpContext.SignOutAsync(IdentityConstants.ApplicationScheme);
                HttpContext.Session.SetSessionIntValue("CancelSession", 1); // To be used in CancelSessionEndpoint
            }

            // Signing in comes before signing out of the external scheme; info was already read,
            // so dropping the external cookie loses nothing.
            await HttpContext.SignInAsync(isuser);
            await HttpContext.SignOutAsync(IdentityConstants.ExternalScheme);

            // The return URL was checked by Challenge before it was stored; a null value falls
            // back to the site root.
            var returnUrl = info.AuthenticationProperties.Items["returnUrl"] ?? "~/";
            return Redirect(returnUrl);
        }

        /// <summary>
        /// Creates a user with a new GUID id and a password-free external login whose provider name
        /// is upper-cased, and stores the normalised claims on it. The description is taken from
        /// the name claim when one exists.
        /// </summary>
        private async Task<IdentityResult> AutoProvisionUserAsync(ExternalLoginInfo info)
        {
            var externalClaims = ExternalClaims(info);
            var userName = await GetUniqueUserName(info.LoginProvider, externalClaims);
            var userId = Guid.NewGuid().ToString();

            var user = new VmsUser
            {
                Id = userId,
                UserName = string.IsNullOrEmpty(userName) ? userId : userName,
                Description = externalClaims.FirstOrDefault(x => x.Type == JwtClaimTypes.Name)?.Value
            };

            var identityResult = await _userManager.CreateUserAsync(
                user,
                password: null,
                userLoginInfo: new UserLoginInfo(
                    info.LoginProvider.ToUpperInvariant(),
                    info.ProviderKey,
                    info.ProviderDisplayName),
                claims: externalClaims);

            return identityResult;
        }

        /// <summary>
        /// Both the create path and the update path use this, so stored claims always have the same
        /// shape.
        /// </summary>
        private static List<Claim> ExternalClaims(ExternalLoginInfo info)
        {
            var filteredClaims = FilterClaims(info);
            return EnsureNameClaim(filteredClaims);
        }

        /// <summary>
        /// Changes the list it is given and returns that same list. For example, given "Ada" and
        /// family "Lovelace" yields name "Ada Lovelace", while only "Ada" yields "Ada"; with
        /// neither, no name claim is added.
        /// </summary>
        private static List<Claim> EnsureNameClaim(List<Claim> claims)
        {
            if (claims.All(x => x.Type != JwtClaimTypes.Name))
            {
                var givenName = claims.FirstOrDefault(x => x.Type == JwtClaimTypes.GivenName)?.Value;
                var familyName = claims.FirstOrDefault(x => x.Type == JwtClaimTypes.FamilyName)?.Value;
                if (givenName != null && familyName != null)
                {
                    claims.Add(new Claim(JwtClaimTypes.Name, givenName + " " + familyName));
                }
                else if (givenName != null)
                {
                    claims.Add(new Claim(JwtClaimTypes.Name, givenName));
                }
                else if (familyName != null)
                {
                    claims.Add(new Claim(JwtClaimTypes.Name, familyName));
                }
            }
            return claims;
        }

        /// <summary>
        /// Long-form claim types found in the outbound map are rewritten to their short JWT names.
        /// ClaimTypes.Name is turned into "name" first, ahead of the map's own entry for it.
        /// Unmapped claims are kept, except "sub" and "sid", which travel separately as the
        /// provider key and the extra session claim.
        /// </summary>
        private static List<Claim> FilterClaims(ExternalLoginInfo info)
        {
            var filteredClaims = new List<Claim>();

            var existingClaims = info.Principal.Claims.ToList();
            foreach (var claim in existingClaims)
            {
                if (claim.Type == ClaimTypes.Name)
                {
                    filteredClaims.Add(new Claim(JwtClaimTypes.Name, claim.Value));
                }
                else if (JwtSecurityTokenHandler.DefaultOutboundClaimTypeMap.ContainsKey(claim.Type))
                {
                    filteredClaims.Add(
                        new Claim(JwtSecurityTokenHandler.DefaultOutboundClaimTypeMap[claim.Type], claim.Value));
                }
                else if (claim.Type != JwtClaimTypes.Subject && claim.Type != JwtClaimTypes.SessionId)
                {
                    filteredClaims.Add(claim);
                }
            }

            return filteredClaims;
        }

        /// <summary>
        /// Reads the external cookie scheme directly. The provider key is the "sub" claim and the
        /// provider is the "scheme" item; if any of these is missing, the result is null.
        /// </summary>
        private async Task<ExternalLoginInfo> GetExternalLoginInfoAsync()
        {
            var auth = await HttpContext.AuthenticateAsync(IdentityConstants.ExternalScheme);
            var items = auth?.Properties?.Items;

            if (auth?.Principal == null || items == null || !items.ContainsKey("scheme"))
            {
                return null;
            }

            var providerKey = auth.Principal.FindFirst(JwtClaimTypes.Subject);
            var provider = items["scheme"];

            // This catches a "scheme" item that exists but holds a null value.
            if (providerKey == null || provider == null)
            {
                return null;
            }

            var scheme = auth.Properties.Items["scheme"];
            // The registered scheme's display name is preferred; for an unknown scheme, the scheme
            // name itself is used.
            var providerDisplayName =
                (await _schemes.GetSchemeAsync(scheme))?.DisplayName ??
                provider;

            var info = new ExternalLoginInfo(
                auth.Principal,
                provider,
                providerKey.Value,
                providerDisplayName);

            // The properties are copied so that OnGetAsync can read the "scheme" and "returnUrl"
            // items.
            info.AuthenticationTokens = auth.Properties.GetTokens();
            info.AuthenticationProperties = auth.Properties;

            return info;
        }

        /// <summary>
        /// Tries candidates in order (the provider's configured claim type, preferred_username,
        /// name, email) and returns the first one that no user holds. If every candidate is taken,
        /// it appends "#n" to the first taken one. Example: "jdoe" and "John Doe" both taken gives
        /// "jdoe#1", or "jdoe#2" if that is taken too.
        /// </summary>
        private async Task<string> GetUniqueUserName(string loginProviderId, ICollection<Claim> filtered)
        {
            string userName;
            var firstFoundClaimValue = string.Empty;
            // The scheme name is parsed as a GUID; the Guid constructor throws FormatException for
            // any other string, so schemes that reach here must be named by GUID.
            var loginProvider = await _loginProviderRepository.GetLoginProvider(new Guid(loginProviderId));
            var configuredClaimType = loginProvider?.UserNameClaimType;
            if (!string.IsNullOrEmpty(configuredClaimType))
            {
                userName = filtered.FirstOrDefault(f => f.Type == configuredClaimType)?.Value;
                if (!string.IsNullOrEmpty(userName))
                {
                    var user = await _userManager.FindByNameAsync(userName);
                    if (user == null)
                        return userName;
                    if (string.IsNullOrEmpty(firstFoundClaimValue))
                        firstFoundClaimValue = userName;
                }
            }

            userName = filtered.FirstOrDefault(x => x.Type == JwtClaimTypes.PreferredUserName)?.Value;
            if (!string.IsNullOrEmpty(userName))
            {
                var user = await _userManager.FindByNameAsync(userName);
                if (user == null)
                    return userName;
                if (string.IsNullOrEmpty(firstFoundClaimValue))
                    firstFoundClaimValue = userName;
            }

            userName = filtered.FirstOrDefault(x => x.Type == JwtClaimTypes.Name)?.Value;
            if (!string.IsNullOrEmpty(userName))
            {
                var user = await _userManager.FindByNameAsync(userName);
                if (user == null)
                    return userName;
                if (string.IsNullOrEmpty(firstFoundClaimValue))
                    firstFoundClaimValue = userName;
            }

            userName = filtered.FirstOrDefault(x => x.Type == JwtClaimTypes.Email)?.Value;
            if (!string.IsNullOrEmpty(userName))
            {
                var user = await _userManager.FindByNameAsync(userName);
                if (user == null)
                    return userName;
                if (string.IsNullOrEmpty(firstFoundClaimValue))
                    firstFoundClaimValue = userName;
            }

            // With no candidate claim at all, firstFoundClaimValue stays empty and the first name
            // tried is "#1". The loop stops at the first free suffix and does one lookup per
            // attempt.
            var i = 1;
            while (true)
            {
                userName = firstFoundClaimValue + "#" + i;
                var user = await _userManager.FindByNameAsync(userName);
                if (user == null)
                    return userName;
                i += 1;
            }
        }
    }
}
