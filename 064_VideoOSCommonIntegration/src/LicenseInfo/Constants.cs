namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// Constants referring to fields in the license file.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Key in the license file used to identify an OEM license.
        /// </summary>
        public const string OemLink = "OemLink";
        /// <summary>
        /// String to identify a permanent license
        /// </summary>
        public const string LicenseTypePermanent = "ffac8a74-85c4-4ce9-8f99-8ce7a790387d";
        /// <summary>
        /// String to identify a temporary demo license
        /// </summary>
        public const string LicenseTypeTemporary = "ffac8a74-85c4-4ce9-8099-8ce7a790387d";
    }
}
