using VideoOS.Common.Integration.LicenseInfo;

namespace VideoOS.Server.Licensing
{
    /// <summary>
    /// Cache of license information.
    /// </summary>
    internal interface ICachedLicenseInfo
    {
        /// <summary>
        /// Gets the cached license information.
        /// </summary>
        LicenseInformation CachedLicenseInfo { get; }

        /// <summary>
        /// Gets a value indicating whether license information is cached.
        /// </summary>
        bool HasCachedLicenseInfo { get; }

        /// <summary>
        /// Clears the cached license information.
        /// </summary>
        void ClearCachedLicenseInfo();

        /// <summary>
        /// Updates the cached license information.
        /// </summary>
        /// <param name="value">The license information.</param>
        void UpdateCachedLicenseInfo(LicenseInformation value);
    }
}
