/*
 * Marks every exception from the decorated pages as handled and redirects the browser to the
 * /Error page.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace VideoOS.IdentityServer.Filters
{
    public class IdentityPageExceptionFilter : ExceptionFilterAttribute
    {
        public override void OnException(ExceptionContext context)
        {
            context.ExceptionHandled = true;
            context.Result = new RedirectToPageResult("/Error");
        }
    }
}
