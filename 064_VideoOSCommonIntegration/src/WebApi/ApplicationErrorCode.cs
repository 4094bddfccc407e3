namespace VideoOS.Common.Integration.WebApi
{
    /// <summary>
    /// Error code.
    /// </summary>
    public enum ApplicationErrorCode
    {
        /// <summary>
        /// Ok.
        /// </summary>
        Ok,
        /// <summary>
        /// Parent (recorder, i.e. recording server) not found.
        /// </summary>
        ParentRecorderNotFound,
        /// <summary>
        /// Unlicensed.
        /// </summary>
        Unlicensed
    }
}
