/*
 * Turns selected AlarmServiceFaultException reasons raised further down the pipeline into HTTP
 * results and leaves other exceptions alone. A security error becomes a forbid through the
 * authentication system, a missing alarm becomes 404 and an invalid filter becomes 400. Any other
 * reason is rethrown to the outer middleware.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.EventServer.Events.RestApi.Middleware
{
    public class EventServiceFaultExceptionToStatusMiddleware : IMiddleware
    {
        public async Task InvokeAsync(HttpContext context, RequestDelegate next)
        {
#pragma warning disable ET1001 // Not logging Microsoft tasks in context
            try
            {
                await next(context);
            }
            catch (AlarmServiceFaultException alarmServiceFaultException)
            {
                if (alarmServiceFaultException.ErrorReason == AlarmFaultType.SecurityError)
                {
                    // With no scheme named, ForbidAsync uses the default authentication scheme,
                    // which Startup sets to Bearer.
                    await context.ForbidAsync();
                }
                else if (alarmServiceFaultException.ErrorReason == AlarmFaultType.AlarmNotFound)
                {
                    // Only the status and content type are set; the response body stays empty.
                    context.Response.ContentType = "application/json";
                    context.Response.StatusCode = StatusCodes.Status404NotFound;
                }
                else if (alarmServiceFaultException.ErrorReason == AlarmFaultType.InvalidFilter)
                {
                    context.Response.ContentType = "application/json";
                    context.Response.StatusCode = StatusCodes.Status400BadRequest;
                }
                else
                {
                    // A bare throw keeps the original stack trace for the outer middleware.
                    throw;
                }
            }
#pragma warning restore ET1001
        }
    }
}
