/*
 * Turns off status code pages for requests whose path starts with /api/, compared ignoring case,
 * and then always calls the next middleware.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Http;

namespace VideoOS.IdentityServer.Middleware;

public class ApiDisableStatusCodeFeatureMiddleware
{
    private readonly RequestDelegate _next;

    public ApiDisableStatusCodeFeatureMiddleware(RequestDelegate next)
    {
        _next = next;
    }

    public async Task InvokeAsync(HttpContext httpContext)
    {
        if (httpContext.Request.Path.Value != null 
            && httpContext.Request.Path.Value
                .StartsWith("/api/", StringComparison.OrdinalIgnoreCase))
        {
            // The feature exists only when status code pages middleware ran earlier in the
            // pipeline; disabling it keeps API error responses from being replaced by those pages.
            var statusCodePagesFeature = httpContext.Features.Get<IStatusCodePagesFeature>();
            if (statusCodePagesFeature != null && statusCodePagesFeature.Enabled)
            {
                statusCodePagesFeature.Enabled = false;
            }
        }

        await _next(httpContext);
    }
}
