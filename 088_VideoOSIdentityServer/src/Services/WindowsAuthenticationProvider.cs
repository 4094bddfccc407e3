/*
 * Runs the "Windows" authentication scheme on the current request. The outcome is wrapped in a
 * WindowsAuthenticateResult whether or not authentication succeeded, so callers check
 * IsAuthenticated.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using VideoOS.IdentityServer.Extensions;
using VideoOS.IdentityServer.Services.Interfaces;

namespace VideoOS.IdentityServer.Services
{
    public class WindowsAuthenticationProvider : IWindowsAuthenticationProvider
    {
        public async Task<IAuthenticateResult> AuthenticateAsync(HttpContext context)
        {
            AuthenticateResult result = await context.AuthenticateAsync("Windows").IgnoreContext();

            return new WindowsAuthenticateResult(result);
        }
    }
}
