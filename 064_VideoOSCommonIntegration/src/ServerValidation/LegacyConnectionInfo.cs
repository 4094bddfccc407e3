/*
 * Decides whether a connection counts as secure using only the authentication type fixed at
 * construction, without contacting the server. The constructor rejects values that are not
 * declared members of ConnectionAuthenticationType. Each IsSecureConnection call checks the
 * address, raises RetrieveLocalUserOptions, and returns true only for WindowsAuthentication.
 */
using System;
using System.Threading;
using VideoOS.Common.Interfaces;
using VideoOS.Common.Interfaces.ServerValidation;

namespace VideoOS.Common.Integration.ServerValidation
{
    /// <summary>
    /// This is the legacy Connection info class.
    /// It is used when an older server type is determined based on presence of windows authentication.
    /// </summary>
    public sealed class LegacyConnectionInfo : IServerConnectionInfo
    {
        public event EventHandler<EventArgs> RetrieveLocalUserOptions;

        private readonly ConnectionAuthenticationType _authentication;

        public LegacyConnectionInfo(ConnectionAuthenticationType authenticationType)
        {
            // Enum.IsDefined rejects integers cast to the enum that match no declared member, such
            // as (ConnectionAuthenticationType)99.
            if ( !Enum.IsDefined(typeof(ConnectionAuthenticationType), authenticationType))
            {
                throw new ArgumentException("Invalid value", nameof(authenticationType));
            }

            _authentication = authenticationType;
        }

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
            
            // The zero value gets past the constructor only if the enum declares a member equal to
            // 0, and it is then rejected here at call time.
            if (_authentication == 0)
            {
                throw new InvalidOperationException("Unknown Authentication Type for Legacy Connections");
            }
            
            // Raised synchronously on every call, before the result is chosen, so handlers run
            // even when the answer is false.
            RetrieveLocalUserOptions?.Invoke(this, EventArgs.Empty);
            
            if (_authentication == ConnectionAuthenticationType.WindowsAuthentication)
            {
                return true;
            }

            return false;
        }
    }
}
