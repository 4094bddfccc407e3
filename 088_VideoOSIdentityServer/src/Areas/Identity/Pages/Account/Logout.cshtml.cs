/*
 * Signs the user out on GET. Before that it clears the ExpireSession flag, so the next login page
 * does not show the expired-session notice, and it keeps any return URL for the page to use.
 */
using VideoOS.IdentityServer.Entities;
using VideoOS.IdentityServer.Filters;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Helper;

namespace VideoOS.IdentityServer.Areas.Identity.Pages.Account
{
    [AllowAnonymous]
    [IdentityPageExceptionFilter]
    public class LogoutModel : PageModel
    {
        private readonly SignInManager<VmsUser> _signInManager;
        private readonly ILogger<LogoutModel> _logger;

        public LogoutModel(SignInManager<VmsUser> signInManager, ILogger<LogoutModel> logger)
        {
            _signInManager = signInManager;
            _logger = logger;
        }

        public bool HasReturnUrl { get; set; }
        public string ReturnUrl { get; set; }

        public async Task<IActionResult> OnGetAsync(string returnUrl = null)
        {
            // The change-password page redirects here after success, passing its returnUrl, which
            // may be null.
            HasReturnUrl = returnUrl != null;
            ReturnUrl = returnUrl;
            
            HttpContext.Session.DeleteSessionValue("ExpireSession");
            await _signInManager.SignOutAsync();
            _logger.LogDebug("User logged out.");
            
            return Page();
        }
    }
}
