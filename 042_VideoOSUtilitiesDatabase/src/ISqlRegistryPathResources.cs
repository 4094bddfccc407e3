namespace VideoOS.Utilities.Database
{
    /// <summary>
    /// Defines a set of resources necessary for constructing registry access paths and keys.
    /// </summary>
    public interface ISqlRegistryPathResources
    {
        /// <summary>
        /// Gets a company name based on used OEM.
        /// </summary>
        string OemCompanyNameShort { get; }

        /// <summary>
        /// Gets an installation folder based on used OEM.
        /// </summary>
        string OemInstallDir { get; }
    }
}
