// Stand-in for Microsoft.Owin.Security.Jwt (not served): JWT bearer authentication of the OWIN
// pipeline, handed on to the OAuth bearer middleware of Microsoft.Owin.Security.OAuth, which reads
// the "Bearer <token>" header and sets the request's user; the token is validated by the options'
// token handler. A request without a token that validates goes on without a user, for the
// application's own authorization to refuse.
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.Jwt;
using Microsoft.Owin.Security.OAuth;

namespace Microsoft.Owin.Security.Jwt
{
    public class JwtBearerAuthenticationOptions
    {
        public TokenValidationParameters TokenValidationParameters { get; set; }

        public JwtSecurityTokenHandler TokenHandler { get; set; }
    }

    /// <summary>
    /// The bearer token as the OAuth middleware reads it: a ticket of the identity that the token handler validated.
    /// </summary>
    internal sealed class JwtFormat : ISecureDataFormat<AuthenticationTicket>
    {
        private readonly JwtBearerAuthenticationOptions _options;

        public JwtFormat(JwtBearerAuthenticationOptions options)
        {
            _options = options ?? throw new ArgumentNullException(nameof(options));
        }

        public string Protect(AuthenticationTicket data)
        {
            throw new NotSupportedException();
        }

        public AuthenticationTicket Unprotect(string protectedText)
        {
            JwtSecurityTokenHandler handler = _options.TokenHandler ?? new JwtSecurityTokenHandler();
            ClaimsPrincipal principal = handler.ValidateToken(protectedText, _options.TokenValidationParameters ?? new TokenValidationParameters(), out SecurityToken _);
            return new AuthenticationTicket((ClaimsIdentity)principal.Identity, new AuthenticationProperties());
        }
    }
}

namespace Owin
{
    public static class JwtBearerAuthenticationExtensions
    {
        public static IAppBuilder UseJwtBearerAuthentication(this IAppBuilder app, JwtBearerAuthenticationOptions options)
        {
            return app.UseOAuthBearerAuthentication(new OAuthBearerAuthenticationOptions { AccessTokenFormat = new JwtFormat(options) });
        }
    }
}
