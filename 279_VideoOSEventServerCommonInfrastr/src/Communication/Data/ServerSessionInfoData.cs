namespace VideoOS.EventServer.Common.Infrastructure.Communication.Data
{
    /// <summary>
    /// SessionServerErrorType
    /// </summary>
    public enum SessionServerErrorType
    {
        /// <summary>
        /// Success.
        /// </summary>
        Success = 0,

        /// <summary>
        /// Error 1.
        /// </summary>
        UnspecifiedError = 1,

        /// <summary>
        /// Error 2.
        /// </summary>
        NotConnected = 2,

        /// <summary>
        /// Error 3.
        /// </summary>
        Modified = 3,

        /// <summary>
        /// The name the server status session (264) gives Modified: the setting was changed by
        /// another user.
        /// </summary>
        DataModified = Modified
    }

    /// <summary>
    /// StatusDetailErrorType
    /// </summary>
    public enum StatusDetailErrorType
    {
        /// <summary>
        /// No error.
        /// </summary>
        NoError = 0,

        /// <summary>
        /// Unknown.
        /// </summary>
        Unknown = 1,

        /// <summary>
        /// AccessDenied.
        /// </summary>
        AccessDenied = 2,

        /// <summary>
        /// ServerUnavailable.
        /// </summary>
        ServerUnavailable = 3,

        /// <summary>
        /// GeneralError.
        /// </summary>
        GeneralError = 4,

        /// <summary>
        /// The names the maps status elements (153) read: no error, rights missing, the server
        /// not answering.
        /// </summary>
        Success = NoError,

        InsufficientRights = AccessDenied,

        ServerNotResponding = ServerUnavailable,

        /// <summary>
        /// The names the recorder status session (264) gives: no error; a recorder whose details
        /// are not collected yet (retried at once, as Unknown); a management (WMI) query refused.
        /// </summary>
        None = NoError,

        InvalidRecorder = Unknown,

        ManagementError = AccessDenied
    }
}
