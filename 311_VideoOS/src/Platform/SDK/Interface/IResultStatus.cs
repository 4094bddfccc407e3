namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Defines status code that returned to an application.
    /// </summary>
    public enum IResultStatus
    {
        /// <summary>
        /// Undefined result.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Operation was successful.
        /// </summary>
        Success = 1,

        /// <summary>
        /// Operation failed on all devices.
        /// </summary>
        Failed = 2,

        /// <summary>
        /// Operation was successful on some devices, other failed.
        /// </summary>
        PartlySuccess = 3,

        /// <summary>
        /// The marked data could not be found.
        /// </summary>
        MarkedDataNotFound = 4,

        /// <summary>
        /// The feature was not licensed for the operation.
        /// </summary>
        FeatureNotLicensed = 5,

        /// <summary>
        /// The selected recorders could not be found.
        /// </summary>
        RecorderNotFound = 6,

        /// <summary>
        /// The management server could not be connected to.
        /// </summary>
        ManagementServerUnavailable = 7,

        /// <summary>
        /// The calling user was not authorized to perform this operation.
        /// </summary>
        Unauthorized = 8
    }
}
