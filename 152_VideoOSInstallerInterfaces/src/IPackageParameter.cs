namespace VideoOS.Installer.Interfaces
{
    /// <summary>
    /// PackageParameter interface.
    /// </summary>
    public interface IPackageParameter
    {
        /// <summary>
        /// Gets or sets the target.
        /// </summary>
        /// <value>
        /// The target.
        /// </value>
        string Target { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        string Value { get; set; }
    }
}
