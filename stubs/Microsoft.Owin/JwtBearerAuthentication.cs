// Stand-in for Microsoft.Owin.Security.Jwt: bearer authentication of the OWIN pipeline. A request
// whose Authorization header carries "Bearer <token>" that the token handler validates gets the
// token's principal as its user; any other request goes on without a user, for the application's
// own authorization to refuse.
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Owin;
using Microsoft.Owin.Security.Jwt;

namespace Microsoft.Owin.Security.Jwt
{
    public class JwtBearerAuthenticationOptions
    {
        public TokenValidationParameters TokenValidationParameters { get; set; }

        public JwtSecurityTokenHandler TokenHandler { get; set; }
    }

    internal sealed class JwtBearerAuthenticationMiddleware : OwinMiddleware
    {
        private readonly JwtBearerAuthenticationOptions _options;

        public JwtBearerAuthenticationMiddleware(OwinMiddleware next, JwtBearerAuthenticationOptions options) : base(next)
        {
            _options = options ?? throw new ArgumentNullException(nameof(options));
        }

        public override Task Invoke(IOwinContext context)
        {
            string token = null;
            if (context.Request.Headers != null && context.Request.Headers.TryGetValue("Authorization", out string[] values))
            {
                token = values.Select(v => v.Trim())
                    .Where(v => v.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
                    .Select(v => v.Substring("Bearer ".Length).Trim())
                    .FirstOrDefault();
            }
            if (!string.IsNullOrEmpty(token))
            {
                try
                {
                    JwtSecurityTokenHandler handler = _options.TokenHandler ?? new JwtSecurityTokenHandler();
                    ClaimsPrincipal principal = handler.ValidateToken(token, _options.TokenValidationParameters ?? new TokenValidationParameters(), out SecurityToken _);
                    context.Request.User = principal;
                }
                catch (Exception e) when (e is SecurityTokenException || e is ArgumentException)
                {
                    context.Request.User = null;
                }
            }
            return Next.Invoke(context);
        }
    }
}

namespace Owin
{
    public static class JwtBearerAuthenticationExtensions
    {
        public static IAppBuilder UseJwtBearerAuthentication(this IAppBuilder app, JwtBearerAuthenticationOptions options)
        {
            return app.Use(typeof(JwtBearerAuthenticationMiddleware), options);
        }
    }
}
