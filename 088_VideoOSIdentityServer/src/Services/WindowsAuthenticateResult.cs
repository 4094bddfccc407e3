/*
 * Wraps an ASP.NET Core authentication result and reads Windows-specific facts from it: whether
 * the principal is a Windows principal, its claims, name, primary SID, group identifiers and
 * built-in role membership.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using Microsoft.AspNetCore.Authentication;
using VideoOS.IdentityServer.Services.Interfaces;

namespace VideoOS.IdentityServer.Services
{
    public class WindowsAuthenticateResult : IAuthenticateResult
    {
        private readonly AuthenticateResult _authenticateResult;

        public WindowsAuthenticateResult(AuthenticateResult authenticateResult)
        {
            _authenticateResult = authenticateResult;
        }

        public IEnumerable<string> Groups
        {
            get
            {
                // Yields the Value string of each group reference and drops null entries; the
                // query is lazy and runs only when it is enumerated.
                IdentityReferenceCollection groups = (_authenticateResult?.Principal.Identity as WindowsIdentity)?.Groups;
                return groups
                    .Where(identityReference => identityReference != null)
                    .Select(identityReference => identityReference.Value);
            }
        }

        public bool IsAuthenticated => _authenticateResult?.Principal is WindowsPrincipal;

        public IEnumerable<Claim> Claims => _authenticateResult.Principal?.Claims;

        public string Name => _authenticateResult.Principal?.Identity?.Name;

        /// <summary>
        /// The primary SID is taken from the claim of that exact type, and the result is null when
        /// no such claim exists.
        /// </summary>
        public string Sid => Claims?.FirstOrDefault(claim => claim.Type == "http://schemas.microsoft.com/ws/2008/06/identity/claims/primarysid")?.Value;

        public bool IsInRole(WindowsBuiltInRole windowsBuiltInRole)
        {
            // A principal that is not a WindowsPrincipal is reported as not being in the role,
            // rather than causing a failure.
            return (_authenticateResult.Principal as WindowsPrincipal)?.IsInRole(windowsBuiltInRole) ?? false;
        }
    }
}
