using System;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Owin;

namespace VideoOS.Common.Integration.WebApi
{
    /// <summary>
    /// The first step of a service's REST pipeline: an exception that a later step throws is
    /// logged (as an error, or only at debug level while the Web API is stopping) and answered
    /// with 500.
    /// </summary>
    public sealed class ExceptionLoggerMiddleware : OwinMiddleware
    {
        private readonly ILogger _logger;
        private readonly WebApiStatus _webApiStatus;

        public ExceptionLoggerMiddleware(OwinMiddleware next, ILogger logger, WebApiStatus webApiStatus) : base(next)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _webApiStatus = webApiStatus ?? throw new ArgumentNullException(nameof(webApiStatus));
        }

        public override async Task Invoke(IOwinContext context)
        {
            try
            {
                await Next.Invoke(context).ConfigureAwait(false);
            }
            catch (Exception e) when (!(e is OutOfMemoryException))
            {
                if (_webApiStatus.IsWebApiStopping)
                {
                    _logger.LogDebug("Web API request failed while stopping: {Exception}", e);
                }
                else
                {
                    _logger.LogError("Web API request failed: {Exception}", e);
                }
                context.Response.StatusCode = 500;
            }
        }
    }

    public sealed class ScopeValidationOptions
    {
        /// <summary>
        /// The scope that a token must grant.
        /// </summary>
        public string RequiredScope { get; set; }
    }

    /// <summary>
    /// Refuses with 403 a request whose authenticated user's token does not grant the required
    /// scope (a "scope" claim, or a space-separated list of scopes in one claim). A request without
    /// an authenticated user goes on, for the Web API's authorization to refuse.
    /// </summary>
    public sealed class ScopeValidationMiddleware : OwinMiddleware
    {
        private readonly ILogger _logger;
        private readonly ScopeValidationOptions _options;

        public ScopeValidationMiddleware(OwinMiddleware next, ILogger logger, ScopeValidationOptions options) : base(next)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _options = options ?? throw new ArgumentNullException(nameof(options));
        }

        public override Task Invoke(IOwinContext context)
        {
            if (context.Request.User is ClaimsPrincipal user && user.Identity != null && user.Identity.IsAuthenticated)
            {
                bool granted = user.FindAll("scope")
                    .SelectMany(c => c.Value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                    .Contains(_options.RequiredScope, StringComparer.Ordinal);
                if (!granted)
                {
                    _logger.LogWarning("Request refused: the token does not grant the scope {Scope}", _options.RequiredScope);
                    context.Response.StatusCode = 403;
                    return Task.FromResult(0);
                }
            }
            return Next.Invoke(context);
        }
    }
}
