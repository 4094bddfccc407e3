/*
 * Shows the error page and displays the message passed on the query string.
 */
using VideoOS.IdentityServer.Filters;
using VideoOS.IdentityServer.Helper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;

namespace VideoOS.IdentityServer.Areas.Identity.Pages.Account
{
    [AllowAnonymous]
    [IdentityPageExceptionFilter]
    public class LoginErrorModel : PageModel
    {
        public string ErrorMessage { get; private set; }

        public void OnGet(string message)
        {
            ErrorMessage = message;
        }
    }
}
