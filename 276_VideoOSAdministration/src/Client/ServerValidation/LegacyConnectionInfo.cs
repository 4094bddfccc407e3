using System;
using System.Threading;
using VideoOS.Common.Interfaces;
using VideoOS.Common.Interfaces.ServerValidation;

namespace VideoOS.Administration.Client.ServerValidation
{
    /// <summary>
    /// Creating a new instance of this class is done through the {see cref="LegacyServerValidator.TryValidateAndCreateConnectionInfo(LegacyServerConnectionOptions, CancellationToken, out VideoOS.Common.Interfaces.ServerValidation.IServerConnectionInfo)"/> function as it needs to be validated to ensure we can connect securely to the server.
    /// </summary>
    public sealed class LegacyConnectionInfo : IServerConnectionInfo
    {
        private readonly ConnectionAuthenticationType _authentication;

        public event EventHandler<EventArgs> RetrieveLocalUserOptions;

        /// <summary>
        /// Returns true only when Windows authentication is used
        /// </summary>
        /// <param name="serverAddress">The address of the server. Not used as a non IDP system has no way to validate this information</param>
        /// <returns></returns>
        public bool IsSecureConnection(Uri serverAddress)
        {
            return IsSecureConnection(serverAddress, CancellationToken.None);
        }

        public bool IsSecureConnection(Uri serverAddress, CancellationToken cancellationToken)
        {
            if (serverAddress == null)
            {
                throw new ArgumentNullException(nameof(serverAddress));
            }

            if(this._authentication == ConnectionAuthenticationType.Unknown)
            {
                throw new InvalidOperationException("Unknown Authentication Type for Legacy Connections");
            }

            // Raised for every known type before the result is decided, although the result
            // depends only on the type.
            RetrieveLocalUserOptions?.Invoke(this, EventArgs.Empty);

            // Only Windows authentication counts as secure; every other known type gives false.
            // The address is checked for null but not used otherwise.
            if(this._authentication == ConnectionAuthenticationType.WindowsAuthentication)
            {
                return true;
            }

            return false;
        }

        public LegacyConnectionInfo(ConnectionAuthenticationType authenticationType)
        {
            // Rejects integers cast to the enum that name no member. Unknown is a member, so it
            // passes here and fails later in IsSecureConnection.
            if (!Enum.IsDefined(typeof(ConnectionAuthenticationType), authenticationType))
            {
                throw new ArgumentException("Invalid value", nameof(authenticationType));
            }

            this._authentication = authenticationType;
        }
    }
}
