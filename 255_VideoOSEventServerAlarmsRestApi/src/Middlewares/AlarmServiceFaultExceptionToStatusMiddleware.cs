/*
 * ASP.NET Core middleware that turns alarm-service faults raised further down the pipeline into
 * HTTP responses. An expired token becomes a forbid response, not-found becomes 404 and an invalid
 * parameter becomes 400, each with an empty JSON-typed body. Faults of any other kind, and
 * aggregates without an expired token, propagate unchanged to outer middleware.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.EventServer.Alarms.RestApi.Middlewares
{
    public class AlarmServiceFaultExceptionToStatusMiddleware : IMiddleware
    {
        public async Task InvokeAsync(HttpContext context, RequestDelegate next)
        {
            try
            {
                await next(context);
            }
            catch (AlarmServiceFaultException e)
            {
                if (e.ErrorReason == AlarmFaultType.TokenExpired)
                {
                    // ForbidAsync without a scheme name uses the default scheme, Bearer as
                    // registered in Startup, so that handler writes the forbidden response.
                    await AuthenticationHttpContextExtensions.ForbidAsync(context);
                    return;
                }

                if (e.ErrorReason == AlarmFaultType.NotFound)
                {
                    context.Response.ContentType = "application/json";
                    context.Response.StatusCode = 404;
                    return;
                }

                if (e.ErrorReason == AlarmFaultType.InvalidParameter)
                {
                    context.Response.ContentType = "application/json";
                    context.Response.StatusCode = (int)HttpStatusCode.BadRequest;
                    return;
                }
                // Rethrows with the original stack trace, so outer middleware can log or map the
                // fault.
                throw;
            }
            catch (AggregateException aggregateException) 
            {
                
                // In case one of the inner exceptions is a 403 error, we want the middleware to return a 403.
                // If only some of the inner operations are unauthorized, the whole operation is treated as forbidden.
                if (aggregateException.InnerExceptions.Any(ex => ex is AlarmServiceFaultException {ErrorReason: AlarmFaultType.TokenExpired}))
                {
                    await AuthenticationHttpContextExtensions.ForbidAsync(context);
                    return;
                }

                // Other aggregates, including ones holding only NotFound or InvalidParameter
                // faults, are not mapped to 404 or 400 and propagate.
                throw;
            }
        }
    }
}
