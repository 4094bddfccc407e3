/*
 * Authenticates Web API requests from OpenID bearer tokens and attaches a Bearer challenge to
 * responses. One token handler, built from the configured authorization server URI, serves every
 * request. AuthenticateAsync sets the principal only for a Bearer Authorization header and leaves
 * it as it was for other or missing credentials. ChallengeAsync wraps the pipeline's existing
 * result rather than replacing it.
 */
using System;
using System.Net.Http.Headers;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Filters;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Management.Server.RestApi
{
    // The server's Task class (VideoOS.Management.Server.Task) hides the framework's in this namespace.
    using Task = System.Threading.Tasks.Task;

    public sealed class RestApiAuthorizationFilter : IAuthenticationFilter
    {
        private readonly OpenIdTokenHandler _openIdTokenHandler;

        bool IFilter.AllowMultiple
        {
            get { return true; }
        }

        public RestApiAuthorizationFilter()
        {
            var authorizationServerUri = new Uri(Config.Instance.GetAppSetting("AuthorizationServerUri", "http://localhost:80/IDP"));
            // Secure metadata retrieval is demanded only when the configured URI uses https.
            var requireSecureHttpsMetadataConnection = authorizationServerUri.Scheme == Uri.UriSchemeHttps;
            _openIdTokenHandler = new OpenIdTokenHandler(
                authorizationServerUri
                , requireSecureHttpsMetadataConnection
           );
        }

        Task IAuthenticationFilter.AuthenticateAsync(HttpAuthenticationContext context, CancellationToken cancellationToken)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // The scheme comparison ignores case, so bearer and BEARER both qualify.
            if (context.Request.Headers.Authorization != null && string.Equals("Bearer", context.Request.Headers.Authorization.Scheme, StringComparison.OrdinalIgnoreCase))
            {
                string token = context.Request.Headers.Authorization.Parameter;
                // Validation is waited on synchronously because the method returns an already
                // completed task; a result that is not an IPrincipal throws InvalidCastException.
                context.Principal = (IPrincipal)(_openIdTokenHandler.ValidateToken(token, cancellationToken)).GetAwaiter().GetResult();
            }

            return Task.CompletedTask;
        }

        Task IAuthenticationFilter.ChallengeAsync(HttpAuthenticationChallengeContext context, CancellationToken cancellationToken)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            AuthenticationHeaderValue challenge = new AuthenticationHeaderValue("Bearer");
            context.Result = new AddChallengeOnUnauthorizedResult(challenge, context.Result);

            return Task.CompletedTask;
        }
    }
}
