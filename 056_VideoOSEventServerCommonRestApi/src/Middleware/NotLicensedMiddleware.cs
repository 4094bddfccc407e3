/*
 * Ends every request with status 402 and a fixed text body and never calls next, so nothing
 * registered after it runs.
 */
using Microsoft.AspNetCore.Http;
using System.Threading.Tasks;

namespace VideoOS.EventServer.Common.RestApi.Middleware
{
    internal sealed class NotLicensedMiddleware : IMiddleware
    {
        public async Task InvokeAsync(HttpContext context, RequestDelegate next)
        {
            context.Response.StatusCode = 402; // Payment Required
            await context.Response.WriteAsync("Feature is not supported in this MeltaLio License type");
        }
    }
}
