/*
 * Runs the password-change page for a signed-in user. The constructor turns the password settings
 * into a list of localized requirement lines for display. GET records whether the user is under a
 * forced change. POST validates the form, refuses locked-out accounts, and changes the password;
 * for forced changes it uses the call that also clears the force flag. On success it resets the
 * failed-access count, refreshes the sign-in and logs the event, then redirects to Logout. Cancel
 * signs the user out and sets the CancelSession flag that the login page reads.
 */
using System.Linq;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VideoOS.IdentityServer.Attributes;
using VideoOS.IdentityServer.Entities;
using VideoOS.IdentityServer.Resources;
using VideoOS.IdentityServer.Filters;
using VideoOS.IdentityServer.Helper;
using VideoOS.IdentityServer.Services;
using VideoOS.IdentityServer.Validators;
using VideoOS.IdentityServer.Services.Interfaces;
using VideoOS.IdentityServer.EventLogs;
using VideoOS.IdentityServer.Repositories;
using VideoOS.IdentityServer.Pages;
using System.Security.Claims;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;

namespace VideoOS.IdentityServer.Areas.Identity.Pages.Account.Manage
{
    [IdentityPageExceptionFilter]
    public class ChangePasswordModel : PageModel
    {
        private readonly VmsUserManager _userManager;
        private readonly SignInManager<VmsUser> _signInManager;
        private readonly ILogger<ChangePasswordModel> _logger;
        private readonly IStringLocalizer _identityLocalizer;
        private readonly IPasswordRequirements _passwordRequirements;
        private readonly IEventLogService _eventLogService;

        public ChangePasswordModel(
            VmsUserManager userManager,
            SignInManager<VmsUser> signInManager,
            ILogger<ChangePasswordModel> logger,
            IPasswordRequirements passwordRequirements,
            IEventLogService eventLogService,
            IStringLocalizerFactory factory)
        {
            _userManager = userManager;
            _signInManager = signInManager;
            _logger = logger;
            _eventLogService = eventLogService;
            _identityLocalizer = factory.Create(typeof(IdentityResource));
            _passwordRequirements = passwordRequirements;
            // The requirement list is built once per page instance from the settings current at
            // construction.
            InitPasswordRequirements();
        }

        /// <summary>
        /// Adds one line per active rule, in a fixed order. A length or unique-count setting of
        /// zero or less adds nothing. Example: RequiredLength 8 adds the minimum-length text
        /// formatted with 8.
        /// </summary>
        private void InitPasswordRequirements()
        {
            PasswordRequirements = new List<string>();
            if (_passwordRequirements.Settings.RequiredLength > 0)
            {
                PasswordRequirements.Add(string.Format(_identityLocalizer["PasswordRequirementMinPasswordLength"], _passwordRequirements.Settings.RequiredLength));
            }
            if (_passwordRequirements.Settings.MaxLength > 0)
            {
                PasswordRequirements.Add(string.Format(_identityLocalizer["PasswordRequireementMaxLength"], _passwordRequirements.Settings.MaxLength));
            }
            if (_passwordRequirements.Settings.RequireLowercase)
            {
                PasswordRequirements.Add(_identityLocalizer["PasswordRequirementLowercaseLetters"]);
            }
            if (_passwordRequirements.Settings.RequireUppercase)
            {
                PasswordRequirements.Add(_identityLocalizer["PasswordRequirementUppercaseLetters"]);
            }
            if (_passwordRequirements.Settings.RequireNonAlphanumeric)
            {
                PasswordRequirements.Add(_identityLocalizer["PasswordRequirementSpecialCharacters"]);
            }
            if (_passwordRequirements.Settings.RequireDigit)
            {
                PasswordRequirements.Add(_identityLocalizer["PasswordRequirementDigits"]);
            }
            if (_passwordRequirements.Settings.RequiredUniqueChars > 0)
            {
                PasswordRequirements.Add(string.Format(_identityLocalizer["PasswordRequirementMinimumUnique"], _passwordRequirements.Settings.RequiredUniqueChars));
            }
        }

        /// <summary>
        /// Filled from the posted form on POST.
        /// </summary>
        [BindProperty]
        public InputModel Input { get; set; }

        public class InputModel
        {
            [Required(ErrorMessageResourceName = "ErrorEmptyPassword", ErrorMessageResourceType = typeof(IdentityResource))]
            [DataType(DataType.Password)]
            [Display(Name = "CurrentPassword", ResourceType = typeof(IdentityResource))]
            public string CurrentPassword { get; set; }

            /// <summary>
            /// NewPassword has to differ from CurrentPassword and meet the password requirements.
            /// Each failure uses its own resource message.
            /// </summary>
            [Required(ErrorMessageResourceName = "ErrorEmptyPassword", ErrorMessageResourceType = typeof(IdentityResource))]
            [DataType(DataType.Password)]
            [Display(Name = "NewPassword", ResourceType = typeof(IdentityResource))]
            [NotEqual("CurrentPassword", ErrorMessageResourceName = "ErrorTheSamePasswords", ErrorMessageResourceType = typeof(IdentityResource))]
            [PasswordRequirements(ErrorMessageResourceName = "ErrorStrongPassword", ErrorMessageResourceType = typeof(IdentityResource))]
            public string NewPassword { get; set; }

            /// <summary>
            /// Compare requires this to equal NewPassword exactly. The other rules repeat the
            /// checks on NewPassword, so either field can report them.
            /// </summary>
            [Required(ErrorMessageResourceName = "ErrorEmptyPassword", ErrorMessageResourceType = typeof(IdentityResource))]
            [DataType(DataType.Password)]
            [Display(Name = "ConfirmPassword", ResourceType = typeof(IdentityResource))]
            [Compare("NewPassword", ErrorMessageResourceName = "ErrorDontMatchPasswords", ErrorMessageResourceType = typeof(IdentityResource))]
            [PasswordRequirements(ErrorMessageResourceName = "ErrorStrongPassword", ErrorMessageResourceType = typeof(IdentityResource))]
            [NotEqual("CurrentPassword", ErrorMessageResourceName = "ErrorTheSamePasswords", ErrorMessageResourceType = typeof(IdentityResource))]
            public string ConfirmPassword { get; set; }
        }

        public string ErrorMessage { get; set; }

        /// <summary>
        /// Kept in TempData, so the flag read on GET is still available on the request that
        /// follows.
        /// </summary>
        [TempData]
        public bool ForcePasswordChange { get; set; }

        /// <summary>
        /// Lines for the page to display; not used for validation in this class.
        /// </summary>
        public List<string> PasswordRequirements { get; set; }

        public async Task<IActionResult> OnGetAsync()
        {
            // A null user means the current principal no longer matches a stored user, so the user
            // is sent back to sign in.
            var user = await _userManager.GetUserAsync(User);
            if (user == null)
            {
                return RedirectToPage("/Account/Login");
            }

            ForcePasswordChange = user.ForcePasswordChange;
            
            return Page();
        }

        /// <summary>
        /// Clears ExpireSession and sets CancelSession before signing out, so the login page shows
        /// the cancelled-session state once.
        /// </summary>
        public async Task<IActionResult> OnPostCancel()
        {
            HttpContext.Session.DeleteSessionValue("ExpireSession");
            HttpContext.Session.SetSessionIntValue("CancelSession", 1);
            await _signInManager.SignOutAsync();
            
            return RedirectToPage("/Account/Login");
        }
        
        public async Task<IActionResult> OnPostAsync(string returnUrl = null)
        {
            // A page returned from validation errors keeps the messages produced by the attributes
            // on InputModel.
            if (!ModelState.IsValid)
            {
                return Page();
            }
            var user = await _userManager.GetUserAsync(User);
            if (user == null)
            {
                return RedirectToPage("/Error", NotFound());
            }

            // Checked before the change because each wrong current password below adds a failed
            // access, so repeated mistakes lock the account and later posts stop here.
            if (_userManager.IsUserLockedOut(user))
            {
                ErrorMessage = _identityLocalizer["ErrorLockAccount"];
                ModelState.AddModelError(string.Empty, ErrorMessage);
                return Page();
            }

            IdentityResult changePasswordResult;
            // A forced change uses the call that also clears the user's force-password-change
            // flag; a normal change leaves that flag alone.
            if (user.ForcePasswordChange)
            {
                changePasswordResult = await _userManager.ChangePasswordAndResetForcePasswordChangeAsync(user, Input.CurrentPassword, Input.NewPassword);
            }
            else
            {
                changePasswordResult = await _userManager.ChangePasswordAsync(user, Input.CurrentPassword, Input.NewPassword);
            }
            
            if (!changePasswordResult.Succeeded)
            {
                // If current password is wrong add the account failure
                if (changePasswordResult.Errors.FirstOrDefault(e => e.Code == "PasswordMismatch") != null)
                {
                    await _userManager.AccessFailedAsync(user);
                    ErrorMessage = _identityLocalizer["PasswordMismatch"];
                    ModelState.AddModelError(string.Empty, ErrorMessage);
                    return Page();
                }

                // This matches the error code "ErrorStrongPassword" returned by the user manager,
                // which is separate from the form attribute of the same name.
                if (changePasswordResult.Errors.FirstOrDefault(e => e.Code == "ErrorStrongPassword") != null)
                {
                    _logger.LogTrace("A user tried to set a password with insufficient complexity.");
                    ErrorMessage = _identityLocalizer["ErrorStrongPassword"];
                    ModelState.AddModelError(string.Empty, ErrorMessage);
                    return Page();
                }

                _logger.LogError("Unable to find expected error from change password result.");

                // For safety we sign the user out, because we can't be sure if the password was changed.
                HttpContext.Session.DeleteSessionValue("ExpireSession");
                await _signInManager.SignOutAsync();
                _logger.LogDebug("User logged out.");

                return RedirectToPage("/Error");
            }

            // After success, earlier wrong-password attempts no longer count toward lockout.
            await _userManager.ResetAccessFailedCountAsync(user);
            // Re-issues the sign-in for the updated user before the redirect.
            await _signInManager.RefreshSignInAsync(user);
            await _eventLogService.Log(new UserChangePasswordSuccess(user));
            _logger.LogDebug("User changed their password successfully.");

            // Sends the user to Logout, so a successful change always ends signed out, with
            // returnUrl passed through.
            return RedirectToPage("/Account/Logout", new { returnUrl });
        }
    }
}
