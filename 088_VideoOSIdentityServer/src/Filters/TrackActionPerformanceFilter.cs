/*
 * Times each action with a Stopwatch that starts before the action runs and stops after it. It
 * logs the path, method and elapsed milliseconds through LogMessages only when the action finished
 * without an exception.
 */
using System.Diagnostics;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Logging;

namespace VideoOS.IdentityServer.Filters
{
    public class TrackActionPerformanceFilter : IActionFilter
    {
        private Stopwatch _timer;
        private readonly ILogger<TrackActionPerformanceFilter> _logger;

        public TrackActionPerformanceFilter(ILogger<TrackActionPerformanceFilter> logger)
        {
            _logger = logger;
        }

        public void OnActionExecuting(ActionExecutingContext context)
        {
            // The Stopwatch is kept in a field, so OnActionExecuted reads the timer that
            // OnActionExecuting created on this same instance.
            _timer = new Stopwatch();
            _timer.Start();
        }

        public void OnActionExecuted(ActionExecutedContext context)
        {
            _timer.Stop();

            if (context.Exception == null)
            {
                LogMessages.LogRoutePerformance(_logger, context.HttpContext.Request.Path, context.HttpContext.Request.Method, _timer.ElapsedMilliseconds);
            }
        }
    }
}
