using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Interfaces;
using VideoOS.Common.Interfaces.ServerValidation;
using VideoOS.IdentityServer.Common;

namespace VideoOS.Administration.Client.ServerValidation
{
    /// <summary>
    /// Creating a new instance of this class is done through the {see cref="ServerValidator.TryValidateAndCreateConnectionInfo(ServerConnectionOptions, CancellationToken, out IServerConnectionInfo)"/> function as it needs to be validated to ensure we can connect securely to the server.
    /// </summary>
    public sealed class ServerConnectionInfo : IServerConnectionInfo
    {
        private readonly ILocalUserOptions _localUserOptions;
        private readonly ILogger _logger;

        /// <summary>
        /// Checks each available scheme (https or http) to see if the server is secure. If the given host does not have an secure (https) endpoint, a check is performed to see if the user has enabled connecting to unsecure (http only) endpoints
        /// </summary>
        /// <param name="serverAddress">The address of the server</param>
        /// <returns>If the host returns a secure endpoint then true is returned, otherwise the return to allow conection to a unsecure endpoint is returned</returns>
        public bool IsSecureConnection(Uri serverAddress)
        {
            return this.IsSecureConnection(serverAddress, CancellationToken.None);
        }

        public bool IsSecureConnection(Uri serverAddress, CancellationToken cancellationToken)
        {
            // Runs the discovery on the thread pool and blocks until it ends; a failure inside it
            // reaches the caller wrapped in AggregateException.
            var result = Task.Run(() => IdpDiscoveryService.Instance.ValidateFasterIdpServerOnBothSchemas(serverAddress, 3, cancellationToken, 2, 443)).Result;

            // No reachable endpoint on either scheme gives false, not an exception.
            if (result == null)
            {
                _logger.LogDebug("Unable to contact IDP server at endpoint: {0}", serverAddress);
                return false;
            }

            if (result != null && result.Address.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            // Handlers get one chance to supply the user's choice; the second check rereads the
            // same options object, so only a change made to that object counts.
            if (!IsUnsecureAllowed())
            {
                RetrieveLocalUserOptions?.Invoke(this, EventArgs.Empty);
            }

            if (!IsUnsecureAllowed())
            {
                _logger.LogDebug("User has not permitted unsecure connections, cannot connect: {0}", serverAddress);
                // Throws rather than returning false, so false after a reply means the server
                // answered without https and unsecure use is allowed.
                throw new InvalidOperationException();
            }

            return false;
        }

        public event EventHandler<EventArgs> RetrieveLocalUserOptions;

        public ServerConnectionInfo(ILocalUserOptions localUserOptions, ILogger logger)
        {
            this._localUserOptions = localUserOptions ?? throw new ArgumentNullException(nameof(localUserOptions));
            this._logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private bool IsUnsecureAllowed()
        {
            // An unset option counts as not allowed.
            if (this._localUserOptions.AllowInsecureConnections.HasValue)
            {
                return this._localUserOptions.AllowInsecureConnections.Value;
            }

            return false;
        }
    }
}
