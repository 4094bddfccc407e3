namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// License types
    /// </summary>
    public enum LicenseType
    {
        /// <summary>
        /// Unknown kind of license
        /// </summary>
        Unknown,
        /// <summary>
        /// License based on hardware settings. Typically counting of cameras or IO devices.
        /// </summary>
        Hardware,
        /// <summary>
        /// License based on number of channels in use.
        /// </summary>
        Channel,
        // Values the management server (059) uses; appended so that the numbers above stay.
        SLS3,
        // A value the management server's Configuration API (082) uses: a licence of hardware and feeds.
        HardwareAndLocations
    };
}
