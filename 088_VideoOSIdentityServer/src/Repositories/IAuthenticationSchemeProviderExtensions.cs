/*
 * Reports whether a scheme with exactly this name, compared case-sensitively, is registered. It
 * blocks on the asynchronous scheme list so that synchronous callers can use it.
 */
using Microsoft.AspNetCore.Authentication;
using System.Linq;

namespace VideoOS.IdentityServer.Repositories
{
    public static class IAuthenticationSchemeProviderExtensions
    {
        public static bool SchemeExists(this IAuthenticationSchemeProvider authenticationSchemeProvider, string name)
        {
            var schemes = authenticationSchemeProvider.GetAllSchemesAsync().ConfigureAwait(false).GetAwaiter().GetResult();
            return schemes.Any(s => s.Name == name);
        }
    }
}
