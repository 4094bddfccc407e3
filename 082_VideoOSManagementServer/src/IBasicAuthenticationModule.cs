/*
 * Declares user authentication from an HTTP Authorization header, given either parsed or raw,
 * returning success and the resulting principal.
 */
using System.Net.Http.Headers;
using System.Security.Claims;

namespace VideoOS.Management.Server
{
    internal interface IBasicAuthenticationModule
    {
        bool AuthenticateUser(AuthenticationHeaderValue authenticationHeaderValue, out ClaimsPrincipal principal);
        bool AuthenticateUser(string authenticationHeaderValue, out ClaimsPrincipal principal);
    }
}
