namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Result status of operation against restricted media
    /// </summary>
    public enum RestrictedMediaResultStatus
    {
        /// <summary>
        /// Zero default, so an unset status is never read as Success.
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// The request succeeded.
        /// </summary>
        Success = 1,
        /// <summary>
        /// The request failed.
        /// </summary>
        Failed = 2,
        /// <summary>
        /// The request was partly successful.
        /// </summary>
        PartlySuccess = 3,
        /// <summary>
        /// The restricted media corresponding to the input data was not found.
        /// </summary>
        RestrictedMediaNotFound = 4,
        /// <summary>
        /// The feature is not enabled in the license.
        /// </summary>
        FeatureNotLicensed = 5,
        /// <summary>
        /// The recorder was not found.
        /// </summary>
        RecorderNotFound = 6,
        /// <summary>
        /// The management server is currently unavailable.
        /// </summary>
        ManagementServerUnavailable = 7,
        /// <summary>
        /// The specified user is not authorized to access the restricted media resources
        /// </summary>
        Unauthorized = 8,
    }
}
