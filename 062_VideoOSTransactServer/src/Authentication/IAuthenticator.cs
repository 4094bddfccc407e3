using System.Net.Security;
using System.ServiceModel;
using System.Security.Principal;

namespace VideoOS.Transact.Server.Authentication
{
    /// <summary>
    /// Provides storage and verification of a token.
    /// </summary>
    public interface IAuthenticator
    {
        /// <summary>
        /// Authenticate request.
        /// </summary>
        /// <param name="token">The token from the message, if given.</param>
        /// <param name="windowsIdentity">The Windows identity used.</param>
        /// <returns>True if the request is authentic and authorized, false otherwise.</returns>
        bool Authenticate(string token, WindowsIdentity windowsIdentity);
    }
}
