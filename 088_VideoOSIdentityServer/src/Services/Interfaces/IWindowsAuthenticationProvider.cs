/*
 * Authenticates the caller of an HTTP request, returning identity, groups and role checks.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace VideoOS.IdentityServer.Services.Interfaces
{
    public interface IWindowsAuthenticationProvider
    {
        Task<IAuthenticateResult> AuthenticateAsync(HttpContext context);
    }
}
