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
        ParseError
    };
}
