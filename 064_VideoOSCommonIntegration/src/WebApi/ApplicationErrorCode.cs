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
        Unlicensed,
        /// <summary>
        /// The recorder is registered already.
        /// </summary>
        RecorderAlreadyRegisteredErrorCode,
        /// <summary>
        /// The name under which the server answers an unlicensed recorder's registration.
        /// </summary>
        ServerUnlicensed = Unlicensed,
        /// <summary>
        /// The name under which the server answers a failover server whose recording server
        /// (its parent) it cannot find.
        /// </summary>
        FailoverServer_MasterServerMissing = ParentRecorderNotFound,
    }
}
