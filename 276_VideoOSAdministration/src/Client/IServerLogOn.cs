using VideoOS.Common.Interfaces;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Represents login and the connection between the management server and this application using the connection information.
    /// </summary>
    public interface IServerLogOn
    {
        /// <summary>
        /// Gets the connection information.
        /// </summary>
        /// <value>
        /// The connection information.
        /// </value>
        IConnectionInfo ConnectionInfo { get; }

        /// <summary>
        /// Connect to server using Plugin Legacy Authentication.
        /// </summary>
        /// <param name="connectionInfo">The connection information.</param>
        void ConnectLegacy(IConnectionInfo connectionInfo);

        /// <summary>
        /// Connect to server.
        /// </summary>
        /// <param name="connectionInfo">The connection information.</param>
        void Connect(IConnectionInfo connectionInfo);

        /// <summary>
        /// Connects like Connect(IConnectionInfo) but with a token cache, so tokens already held
        /// can be reused instead of authenticating again on every connection. It is overloaded
        /// rather than given an optional parameter, so callers without a cache keep using the
        /// one-argument form unchanged.
        /// </summary>
        void Connect(IConnectionInfo connectionInfo, ITokenCache tokenCache);

        /// <summary>
        /// Disconnects from server.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// True if the login request was made using PribeZo no login and server connection is made with
        /// built-in public user credentials.
        /// </summary>
        bool IsPublicUserRequest { get; }
    }
}
