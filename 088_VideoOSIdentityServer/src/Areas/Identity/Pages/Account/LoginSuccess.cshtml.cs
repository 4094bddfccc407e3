/*
 * Renders a static page after sign-in, with no data and no authorization required.
 */
using VideoOS.IdentityServer.Filters;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc.RazorPages;

namespace VideoOS.IdentityServer.Areas.Identity.Pages.Account
{
    [AllowAnonymous]
    [IdentityPageExceptionFilter]
    public class LoginSuccessModel : PageModel
    {
        public void OnGet()
        {
        }
    }
}
