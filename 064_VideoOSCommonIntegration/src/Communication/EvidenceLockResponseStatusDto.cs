namespace VideoOS.Common.Integration.Communication
{
    using System;

    /// <summary>
    /// Data transfer structure to hold status from Evidence Lock operations
    /// </summary>
    [Serializable]
    [Obsolete("We need to keep class only because it is used in legacy interfaces.")]
    public enum EvidenceLockResponseStatusDto
    {
        /// <summary>
        /// No status set
        /// </summary>
        None,
        /// <summary>
        /// Evidence Lock operation successful
        /// </summary>
        Success,
        /// <summary>
        /// Evidence Lock operation failed
        /// </summary>
        Error,
        /// <summary>
        /// Evidnece Lock operation is successful with warning
        /// </summary>
        Warning,
        /// <summary>
        /// The removal of Evidence Lock operation is successful with failed device list
        /// </summary>
        FailedDevices
    }
}
