namespace VideoOS.Common.Integration.Communication
{
    using System;

    /// <summary>
    /// Data transfer enum to hold result from Evidence Lock opertions
    /// </summary>
    [Serializable]
    [Obsolete("We need to keep class only because it is used in legacy interfaces.")]
    public enum EvidenceLockResponseCodeDto
    {
        /// <summary>
        /// Unknown error
        /// </summary>
        UnknownError,
        /// <summary>
        /// No errors
        /// </summary>
        None,
        /// <summary>
        /// Warning
        /// </summary>
        Warning,
        /// <summary>
        /// Recorder not found
        /// </summary>
        RecorderNotFound,
        /// <summary>
        /// Sent to old recording server who don't support Evidence Lock
        /// </summary>
        LegacyNotSupported,
        /// <summary>
        /// Database operation on the recording server failed
        /// </summary>
        MediaDBError,
        /// <summary>
        /// Command sent from recording server that is not on list of approved recording servers
        /// </summary>
        Unauthorized,
        /// <summary>
        /// If Edge storage is locked and fetching of resource failed.
        /// </summary>
        EdgeStoragePlaybackError,
        /// <summary>
        /// Device not found
        /// </summary>
        DeviceNotFound,
        /// <summary>
        /// The recording server is in a failover mode that does not support this task.
        /// </summary>
        ErrorFailoverMode
    }
}
