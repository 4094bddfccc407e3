namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// States of the License information.
    /// </summary>
    public enum LicenseState
    {
        /// <summary>
        /// Internal error.
        /// </summary>
        Unknown,
        /// <summary>
        /// License has no issues.
        /// </summary>
        Valid,
        /// <summary>
        /// License has expired.
        /// </summary>
        Expired,
        /// <summary>
        /// License key test failed.
        /// </summary>
        Invalid,
        /// <summary>
        /// License file is missing.
        /// </summary>
        Missing,
        /// <summary>
        /// License file is corrupted.
        /// </summary>
        ParseError,
        // A value the management server's Configuration API (082) uses; appended so that the numbers above stay.
        /// <summary>
        /// License is activated and not in its grace period.
        /// </summary>
        ActivatedNotInGrace
    };
}
