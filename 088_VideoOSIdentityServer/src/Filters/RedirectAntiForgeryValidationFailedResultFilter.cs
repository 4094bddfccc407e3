/*
 * Replaces the result of a failed antiforgery validation with a redirect to the login page under
 * the request's path base. Before redirecting it clears the expire flag, sets the cancel flag in
 * the session and marks the response uncacheable.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Net.Http.Headers;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Helper;

namespace VideoOS.IdentityServer.Filters
{
    public class RedirectAntiForgeryValidationFailedResultFilter : IAsyncAlwaysRunResultFilter
    {
        public Task OnResultExecutionAsync(ResultExecutingContext context, ResultExecutionDelegate next)
        {
            if (context.Result is AntiforgeryValidationFailedResult)
            {
                context.HttpContext.Session.DeleteSessionValue(VideoOS.IdentityServer.Helper.SessionExtensions.ExpireSession);
                // CancelSession is stored as 1, which is the only value GetSessionBoolValue
                // reports as true.
                context.HttpContext.Session.SetSessionIntValue(VideoOS.IdentityServer.Helper.SessionExtensions.CancelSession, 1);
                context.HttpContext.Response.Headers[HeaderNames.CacheControl] = "no-cache, no-store, max-age=0";
                context.HttpContext.Response.Headers[HeaderNames.Pragma] = "no-cache";
                context.HttpContext.Response.Headers[HeaderNames.Expires] = "-1";
                // Prefixing PathBase keeps the redirect inside the app when it is hosted under a
                // sub-path, e.g. "/ids" gives "/ids/Identity/Account/Login".
                var pathBase = context.HttpContext.Request.PathBase.Value;
                context.Result =  new RedirectResult(pathBase + "/Identity/Account/Login");
            }

            return next();
        }
    }
}
