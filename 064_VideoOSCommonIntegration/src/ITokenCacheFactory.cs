using System;
using System.Net;
using VideoOS.Common.Interfaces;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Common.Integration
{
    using IConnectionInfo = VideoOS.Common.Interfaces.IConnectionInfo;

    /// <summary>
    /// Used for creating <see cref="ITokenCache"/> objects.
    /// </summary>
    public interface ITokenCacheFactory
    {
        /// <summary>
        /// Create token cache using <see cref="IConnectionInfo"/> with a manually set identity provider endpoint address.
        /// </summary>
        ITokenCache Create(IConnectionInfo connectionInfo, Uri idpAddress);
        /// <summary>
        /// Create token cache using <see cref="IConnectionInfo"/>. (Endpoint address is fetched from local services instead of using manual address).
        /// </summary>
        ITokenCache Create(IConnectionInfo connectionInfo);
        /// <summary>
        /// Create token cache for manual address.
        /// </summary>
        ITokenCache Create(Uri serverAddress, ConnectionAuthenticationType authenticationType, NetworkCredential networkCredential);
        /// <summary>
        /// Returns the token cache that has been used most recently from this factory.
        /// </summary>
        ITokenCache ActiveTokenCache { get; set; }
        
        /// <summary>
        /// Raised whenever a token has expired.
        /// </summary>
        event EventHandler TokenExpired;

        /// <summary>
        /// If <c>true</c> will raise an event for any token that expires. Will only work under the condition that <see cref="TokenExpired"/> event is hooked.
        /// </summary>
        bool MonitorExpiredTokens { get; set; }
    }
}
