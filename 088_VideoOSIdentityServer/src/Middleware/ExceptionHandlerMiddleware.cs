/*
 * ASP.NET Core middleware that wraps the rest of the request pipeline, logs any exception it
 * throws and rethrows it so outer handlers still see the failure.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using VideoOS.IdentityServer.Extensions;

namespace VideoOS.IdentityServer.Middleware
{
    public class ExceptionHandlerMiddleware
    {
        private readonly RequestDelegate _next;
        private readonly ILogger<ExceptionHandlerMiddleware> _logger;

        public ExceptionHandlerMiddleware(RequestDelegate next, ILogger<ExceptionHandlerMiddleware> logger)
        {
            _next = next;
            _logger = logger;
        }

        public async Task Invoke(HttpContext context)
        {
            try
            {
                await _next(context).IgnoreContext();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error in WebApplication");
                // Rethrowing through ExceptionDispatchInfo keeps the exception's original stack
                // trace instead of restarting it at this method.
                ExceptionDispatchInfo.Capture(ex).Throw();
                throw;
            }
        }
    }
}
