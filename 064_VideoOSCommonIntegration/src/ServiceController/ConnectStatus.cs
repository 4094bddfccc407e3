using System;

namespace VideoOS.Common.Integration.ServiceController
{
    /// <summary>
    /// Indication whether or not connection has been made to one or more managed service(s)
    /// </summary>
    [Serializable]
    public enum ConnectStatus
    {
        /// <summary>
        /// No connection has been made to the service
        /// </summary>
        Disconnected = 1,

        /// <summary>
        /// One or more connections were dropped and are being reconnected
        /// </summary>
        Reconnecting = 2,

        /// <summary>
        /// Not disconnected - connection to one or two service is still pending
        /// </summary>
        Connecting = 3,

        /// <summary>
        /// Connection has been made to all service channels (each alternative service event in a redundant configuration)
        /// </summary>
        Connected = 4,

        /// <summary>
        /// Connected to at least one service channel and probing for another (standby) service channel for High Availability configurations
        /// </summary>
        ConnectedAttachPending = 5,

        /// <summary>
        /// Obsolete, so any reference draws a compiler warning. The value 255 still converts and
        /// serializes. The named states run 1 to 5, so default(ConnectStatus) is 0 and matches no
        /// member.
        /// </summary>
        [Obsolete("Do not use this value")]
        Unknown = 255,
        // Values the management server (059) uses; appended so that the numbers above stay.
        SslCommunicationError = 6,
    }
}
