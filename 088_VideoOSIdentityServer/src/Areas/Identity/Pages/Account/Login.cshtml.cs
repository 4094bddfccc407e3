/*
 * Runs the sign-in page for the identity server. GET first consumes two one-shot session flags
 * (ExpireSession, CancelSession), then calls BuildModelAsync to read the authorization context
 * behind returnUrl. If that context names an unregistered scheme, GET shows the error page. If it
 * names exactly one external scheme, GET redirects to that provider's challenge. Otherwise the
 * form is shown, with the user name pre-filled when one is known. POST does a password sign-in
 * with lockout counting, writes event-log entries for success, first lockout and failure, and
 * redirects to returnUrl or to the change-password page.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Entities;
using VideoOS.IdentityServer.Resources;
using VideoOS.IdentityServer.Helper;
using VideoOS.IdentityServer.Filters;
using VideoOS.IdentityServer.EventLogs;
using VideoOS.IdentityServer.Services.Interfaces;
using VideoOS.IdentityServer.Repositories;
using Duende.IdentityServer.Services;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;

namespace VideoOS.IdentityServer.Areas.Identity.Pages.Account
{
    /// <summary>
    /// No authorization is required, because unauthenticated users reach sign-in through this page.
    /// </summary>
    [AllowAnonymous]
    [IdentityPageExceptionFilter]
    public class LoginModel : PageModel
    {
        /// <summary>
        /// OnPostAsync uses this to look up the user before sign-in, so the lockout end from before
        /// the attempt can be compared afterwards.
        /// </summary>
        private readonly VmsUserManager _userManager;
        private readonly SignInManager<VmsUser> _signInManager;
        private readonly ILogger<LoginModel> _logger;
        /// <summary>
        /// Created from the IdentityResource type and supplies the localized error messages shown
        /// on the form.
        /// </summary>
        private readonly IStringLocalizer _identityLocalizer;
        private readonly IEventLogService _eventLogService;
        private readonly IIdentityServerInteractionService _interaction;
        private readonly IAuthenticationSchemeProvider _schemeProvider;

        public LoginModel(
            SignInManager<VmsUser> signInManager,
            ILogger<LoginModel> logger,
            VmsUserManager userManager,
            IEventLogService eventLogService,
            IStringLocalizerFactory factory,
            IIdentityServerInteractionService interaction,
            IAuthenticationSchemeProvider schemeProvider)
        {
            _userManager = userManager;
            _signInManager = signInManager;
            _logger = logger;
            _eventLogService = eventLogService;
            _identityLocalizer = factory.Create(typeof(IdentityResource));
            _interaction = interaction;
            _schemeProvider = schemeProvider;
        }

        /// <summary>
        /// Filled from the posted form on POST; on GET it is set in code by BuildModelAsync or by
        /// the username branch.
        /// </summary>
        [BindProperty]
        public InputModel Input { get; set; }

        public class InputModel
        {
            [Required]
            [DataType(DataType.Text)]
            [Display(Name = "UserName", ResourceType = typeof(IdentityResource))]
            public string UserName { get; set; }

            [Required]
            [DataType(DataType.Password)]
            [Display(Name = "Password", ResourceType = typeof(IdentityResource))]
            public string Password { get; set; }

            public string ReturnUrl { get; set; }
        }

        /// <summary>
        /// Stays null unless BuildModelAsync finds a registered scheme for the IdP named in the
        /// authorization context.
        /// </summary>
        public LoginViewModel View { get; set; }

        public string ErrorMessage { get; set; }
        /// <summary>
        /// Each of these is true for one GET only, because OnGetAsync deletes the matching session
        /// value right after reading it.
        /// </summary>
        public bool UserSessionIsExpired { get; set; }
        public bool CancelUserSession { get; set; }

        public async Task<IActionResult> OnGetAsync(string returnUrl = null, string username = null)
        {
            // ExpireSession is set by OnPostAsync after a sign-in that has no authorization
            // context, and Logout also deletes it.
            UserSessionIsExpired = HttpContext.Session.GetSessionBoolValue("ExpireSession");
            if (UserSessionIsExpired)
            {
                HttpContext.Session.DeleteSessionValue("ExpireSession");
            }
            
            // CancelSession is set when the user cancels on the change-password page, which then
            // signs the user out and sends them here.
            CancelUserSession = HttpContext.Session.GetSessionBoolValue("CancelSession");
            if (CancelUserSession)
            {
                HttpContext.Session.DeleteSessionValue("CancelSession");                
            }

            if (!await BuildModelAsync(returnUrl))
            {
                // we ought to be able to handle invalid calls, eg. if user navigates directly to $host/identity/account/login we must redirect
                return RedirectToPage("/Error");
            }

            // The property pattern is false when View is null, so the plain form is used when
            // there is no IdP in the context.
            if (View is { IsExternalLoginOnly: true })
            {
                //we only have one option for logging in and it's an external provider
                return RedirectToPage("/ExternalLogin/Challenge", new { scheme = View.ExternalLoginScheme, returnUrl });
            }

            // Take the username from the query string and pass it into the input control to autofill the username in the Login form
            returnUrl ??= Url.Content("~/");
            // Example: returnUrl "/cb?client_id=a&UserName=bob" gives the query
            // "client_id=a&UserName=bob", and "bob" is pre-filled. Only the text between the first
            // and second '?' is parsed.
            if (returnUrl.Contains("?"))
            {
                var queryString = returnUrl.Split("?")[1];
                var queryParameters = QueryHelpers.ParseQuery(queryString);
                // An explicit username argument takes precedence over a UserName value found in
                // the return URL.
                if (queryParameters.ContainsKey("UserName") && username == null)
                {
                    username = queryParameters["UserName"];
                }
            }

            if (username != null)
            {
                Input = new InputModel
                {
                    UserName = username
                };
            }

            return Page();
        }

        public async Task<IActionResult> OnPostAsync(string returnUrl = null)
        {
            // When no return URL is given, this resolves to the app root, which is "/" when the
            // app is hosted at the site root, and that leads to the change-password redirect
            // below.
            returnUrl ??= Url.Content("~/");

            // The model is invalid when either required field is missing; that case skips sign-in
            // and falls through to the empty-field message.
            if (ModelState.IsValid)
            {
                var user = await _userManager.FindByNameAsync(Input.UserName);
                // This is read before PasswordSignInAsync runs, because a failed attempt can set a
                // new LockoutEnd. Unknown user names give null.
                var lockoutEndDate = user?.LockoutEnd;

                // The cookie is not persistent, and lockoutOnFailure is true, so each wrong
                // password counts toward lockout.
                var result = await _signInManager.PasswordSignInAsync(Input.UserName, Input.Password, false, true);
                if (result.Succeeded)
                {
                    // The context is null when returnUrl is not a valid authorization request.
                    var context = await _interaction.GetAuthorizationContextAsync(returnUrl);
                    // If authorization context is null the user has navigated directly to the IDP and not via the Management Client.
                    // In this case we set a session value indicating that the Session is no longer valid and will shortly be removed,
                    // and the login page should direct back to the Management Client (returnUrl).
                    if (context == null)
                    {
                        HttpContext.Session.SetSessionIntValue("ExpireSession", 1);
                    }
                    
                    _logger.LogDebug("User logged in.");
                    await _eventLogService.Log(new UserLoginSuccess(user));

                    // Special handling when the user is logged into the IDP and has been redirected with force password change from
                    // the management client. The return URL is set to "/" in that case.
                    if (returnUrl != "/")
                    {
                        return LocalRedirect(returnUrl);
                    }
                    return RedirectToPage("/Account/Manage/ChangePassword");
                }
                // A correct password still ends up here while the account is locked out.
                if (result.IsLockedOut)
                {
                    // This writes a log if the user was actually locked out
                    if (lockoutEndDate == null || lockoutEndDate < DateTime.UtcNow)
                    {
                        await _eventLogService.Log(new UserLockedOut(user));
                    }

                    ErrorMessage = _identityLocalizer["ErrorLockAccount"];
                    ModelState.AddModelError(string.Empty, ErrorMessage);
                    return Page();
                }
                // An unknown user name writes no event-log entry, but it gets the same wrong-field
                // message as a wrong password.
                if (user != null)
                {
                    await _eventLogService.Log(new UserLoginFailed(user));
                }

                ErrorMessage = _identityLocalizer["ErrorWrongField"];
                ModelState.AddModelError(string.Empty, ErrorMessage);
                return Page();
            }
            else
            {
                _logger.LogDebug("Empty form.");
            }

            // Reached only when model validation failed, because every branch for a valid model
            // returns above.
            ErrorMessage = _identityLocalizer["ErrorEmptyField"];
            ModelState.AddModelError(string.Empty, ErrorMessage);

            return Page();
        }

        /// <summary>
        /// Returns false only when the authorization context names an IdP with no registered
        /// authentication scheme. A null context or a null IdP returns true and leaves View null.
        /// </summary>
        private async Task<bool> BuildModelAsync(string returnUrl)
        {
            // ReturnUrl is kept on Input, so the form can post it back.
            Input = new InputModel
            {
                ReturnUrl = returnUrl
            };

            var context = await _interaction.GetAuthorizationContextAsync(returnUrl);
            if (context?.IdP != null)
            {
                var scheme = await _schemeProvider.GetSchemeAsync(context.IdP);
                if (scheme != null)
                {
                    //we have a valid IdP for redirect
                    var local = context.IdP == "local";
                    View = new LoginViewModel
                    {
                        EnableLocalLogin = local,
                    };
                    // The client's login hint is used to pre-fill the user name.
                    Input.UserName = context.LoginHint;

                    if (!local)
                    {
                        // A non-local IdP disables local login and lists this single provider,
                        // which makes IsExternalLoginOnly true, so OnGetAsync redirects to the
                        // challenge.
                        View.ExternalProviders = new[] { new LoginViewModel.ExternalProvider { AuthenticationScheme = context.IdP } };
                    }
                }
                else
                {
                    _logger.LogError($"Requested external identity provider scheme '{context.IdP}' not found. The configuration of the external provider is either disabled or does not match the client request");
                    return false;
                }
            }

            return true;
        }
    }
}
