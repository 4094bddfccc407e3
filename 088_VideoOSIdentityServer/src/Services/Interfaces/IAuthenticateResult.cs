/*
 * Describes a Windows authentication outcome: name, security identifier, groups, claims and
 * built-in role checks.
 */
using System.Collections.Generic;
using System.Security.Claims;
using System.Security.Principal;

namespace VideoOS.IdentityServer.Services.Interfaces
{
    public interface IAuthenticateResult
    {
        IEnumerable<string> Groups { get; }
        bool IsAuthenticated { get; }
        /// <summary>
        /// Tests membership in a built-in Windows role, such as Administrator.
        /// </summary>
        bool IsInRole(WindowsBuiltInRole windowsBuiltInRole);

        IEnumerable<Claim> Claims { get; }

        /// <summary>
        /// domain\username
        /// </summary>
        string Name { get; }

        string Sid { get; }
    }
}
