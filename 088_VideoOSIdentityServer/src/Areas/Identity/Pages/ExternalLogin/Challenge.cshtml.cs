/*
 * Starts an external login. It checks that the return URL is local or a valid IdentityServer
 * return URL, then issues a challenge to the named scheme. The authentication properties send the
 * provider's response back to the Callback page and carry "returnUrl" and "scheme" as items, which
 * Callback reads back from the external cookie.
 */
using System.Security.Claims;
using Duende.IdentityServer.Services;
using IdentityModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using VideoOS.IdentityServer.EventLogs;
using VideoOS.IdentityServer.Filters;
using VideoOS.IdentityServer.Entities;
using VideoOS.IdentityServer.Repositories.Interfaces;

namespace VideoOS.IdentityServer.Areas.Identity.Pages.ExternalLogin
{
    [AllowAnonymous]
    [IdentityPageExceptionFilter]
    public class Challenge : PageModel
    {
        private readonly IIdentityServerInteractionService _interactionService;
        private readonly ILogger<Challenge> _logger;

        public Challenge(
            IIdentityServerInteractionService interactionService,
            ILogger<Challenge> logger)
        {
            _interactionService = interactionService;
            _logger = logger;
        }

        public IActionResult OnGet(string scheme, string returnUrl)
        {
            // An empty return URL is replaced by the site root before checking, so it always
            // passes as local.
            if (string.IsNullOrEmpty(returnUrl)) returnUrl = "~/";

            // validate returnUrl - either it is a valid OIDC URL or back to a local page
            if (Url.IsLocalUrl(returnUrl) == false && _interactionService.IsValidReturnUrl(returnUrl) == false)
            {
                // user might have clicked on a malicious link - should be logged
                _logger.LogError("Invalid return URL '" + returnUrl + "'");
                return RedirectToPage("/Error");
            }
            
            // start challenge and roundtrip the return URL and scheme
            var props = new AuthenticationProperties
            {
                RedirectUri = Url.Page("/ExternalLogin/Callback"),
                Items =
                {
                    { "returnUrl", returnUrl },
                    { "scheme", scheme }
                }
            };

            // The handler registered under the scheme takes over from here; after the round trip,
            // the external cookie holds the principal together with these items.
            return Challenge(props, scheme);
        }
    }
}
