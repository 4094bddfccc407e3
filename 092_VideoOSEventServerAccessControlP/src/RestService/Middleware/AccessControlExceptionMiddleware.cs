/*
 * Catches access control command faults thrown further down the ASP.NET Core pipeline. Each fault
 * becomes a JSON error response whose status code follows the fault's reason string. Any other
 * exception passes through. As an IMiddleware it is resolved from dependency injection, so it must
 * be registered there too.
 */
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using VideoOS.EventServer.Shared.WebServiceCommandFaultException;
using VideoOS.EventServer.Shared.WebServiceCommandFaultException.AccessControl;

namespace VideoOS.EventServer.AccessControl.Plugin.RestService.Middleware
{
    public class AccessControlExceptionMiddleware : IMiddleware
    {
        public async Task InvokeAsync(HttpContext context, RequestDelegate next)
        {
            try
            {
                await next(context).ConfigureAwait(false);
            }
            catch (AccessControlCommandFaultException e)
            {
                // Content type and status are set before the body is written, because headers go
                // out with the first write.
                context.Response.ContentType = "application/json";
                context.Response.StatusCode = MapErrorReasonToStatusCode(e.ErrorReason);
                // The anonymous object serializes with "ErrorDescription" and "ErrorReason" as its
                // keys.
                await context.Response.WriteAsync(JsonConvert.SerializeObject(new { e.ErrorDescription, e.ErrorReason })).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Compares reasons by string equality; for example, ReloadRequired gives 409 Conflict. Any
        /// reason not listed, null included, falls through to 500.
        /// </summary>
        private static int MapErrorReasonToStatusCode(string errorReason)
        {
            if (errorReason == CommonCommandFaultExceptionErrorReason.InvalidAuthentication)
                return (int)HttpStatusCode.Unauthorized;
            if (errorReason == AccessControlCommandFaultExceptionErrorReason.UseAccessControlError)
                return (int)HttpStatusCode.Forbidden;
            if (errorReason == AccessControlCommandFaultExceptionErrorReason.PersonalizedConfigurationLoadError)
                return (int)HttpStatusCode.InternalServerError;
            if (errorReason == CommonCommandFaultExceptionErrorReason.InvalidTimeout)
                return (int)HttpStatusCode.BadRequest;
            if (errorReason == CommonCommandFaultExceptionErrorReason.ReloadRequired)
                return (int)HttpStatusCode.Conflict;

            return (int)HttpStatusCode.InternalServerError;
        }
    }
}
