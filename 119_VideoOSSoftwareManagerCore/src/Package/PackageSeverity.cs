namespace VideoOS.SoftwareManager.Core.Package
{
    /// <summary>
    /// Indicates the seriousness of the package to the user.
    /// </summary>
    public enum PackageSeverity
    {
        /// <summary>
        /// Normal service release.
        /// </summary>
        Service = 0,
        /// <summary>
        /// Bugfix release.
        /// </summary>
        Bugfix,
        /// <summary>
        /// Critical fix release 
        /// </summary>
        Critical
    }
}
