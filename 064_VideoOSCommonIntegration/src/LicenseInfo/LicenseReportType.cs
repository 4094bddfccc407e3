namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// Severity used when a licence message is shown to the user.
    /// </summary>
    public enum LicenseReportType
    {
        /// <summary>
        /// Show message as Warning.
        /// </summary>
        Warning,
        /// <summary>
        /// Show message as Information
        /// </summary>
        Information
    }
}
