using System;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Connection-level facts the server reports about itself. They are read-only, so callers
    /// consult them before choosing protocol, authentication or transport. The watchdog timeout
    /// sets how often a keep-alive must be sent, otherwise the connection is treated as gone. The
    /// identity provider path exists only for REST capabilities. The connection timeout is an
    /// integer in seconds, unlike the TimeSpan watchdog value.
    /// </summary>
    public interface IServerCapabilities
    {
        #region CommonParameters
        /// <summary>
        /// Communication protocol identifier.
        /// </summary>
        string ProtocolVersion { get; }

        /// <summary>
        /// Default interval for watchdog command sending. If no watchdog is send within default interval if assumed that the connection is gone.
        /// </summary>
        TimeSpan WatchDogTimeout { get; }

        /// <summary>
        /// Identifier if license agreement is accepted. If not secured communication may not be enabled.
        /// </summary>
        bool EulaAccepted { get; }

        /// <summary>
        /// Relative uri to invoke http command for password change.
        /// </summary>
        string ChangePasswordRelativePath { get; }

        /// <summary>
        /// Identifier if web sockets are available.
        /// </summary>
        bool WebSocketsAvailable { get; }

        /// <summary>
        /// Identifier if security is enabled.
        /// ONLY for usage from internet export library.
        /// </summary>
        bool SecurityEnabled { get; }

        /// <summary>
        /// Identifier if chap authentication is supported.
        /// </summary>
        bool ChapSupported { get; }

        /// <summary>
        /// Identifier if JSON commands are supported with current server version.
        /// </summary>
        bool JsonCommandsSupported { get; }

        /// <summary>
        /// Identifier if the server accepts encrypted commands.
        /// </summary>
        bool CommandEncryptionSupported { get; }

        /// <summary>
        /// Product code string.
        /// </summary>
        string ServerProductCode { get; }

        /// <summary>
        /// Server ID.
        /// </summary>
        Guid ServerId { get; }

        /// <summary>
        /// Original server ID.
        /// </summary>
        Guid OriginalServerId { get; }

        /// <summary>
        /// Identifier if plain text password authentication is allowed.
        /// This property only has meaning for mobile servers.
        /// </summary>
        bool PlainAuthentication { get; }

        /// <summary>
        /// Is the server supporting external users
        /// </summary>
        bool ExternalUsersSupported { get; }

        /// <summary>
        /// Relative uri to get the idp redirect url.
        /// \note Is ONLY available for REST capabilities.
        /// </summary>
        string IdpRelativePath { get; }

        /// <summary>
        /// Connection timeout in seconds.
        /// </summary>
        int ConnectionTimeoutS { get; }
        #endregion
    }
}
