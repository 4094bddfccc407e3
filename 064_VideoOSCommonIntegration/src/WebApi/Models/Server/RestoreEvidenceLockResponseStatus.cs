namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    /// <summary>
    /// Defines the response states of the RestoreEvidenceLock operation.
    /// </summary>
    public enum RestoreEvidenceLockResponseStatus
    {
        /// <summary>
        /// The restore operation succeeded.
        /// </summary>
        Success,

        /// <summary>
        /// The restore operation failed but the stickers can be restored.
        /// </summary>
        RestoreStickers,

        /// <summary>
        /// The restore operation failed.
        /// </summary>
        Failed
    }
}
