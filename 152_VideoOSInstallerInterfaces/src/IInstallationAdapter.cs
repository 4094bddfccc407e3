namespace VideoOS.Installer.Interfaces
{
    using System.Collections.Generic;

    /// <summary>
    /// InstallationAdapter interface.
    /// </summary>
    public interface IInstallationAdapter
    {
        /// <summary>
        /// Check prerequisite.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="installParameters">Pass install parameters.</param>
        /// <returns><c>True</c> if check succeeds otherwise <c>False</c>.</returns>
        bool CheckPrequisite(string fileName, List<IPackageParameter> installParameters);

        /// <summary>
        /// Gets a value indicating whether the program is run in Hardware manufacturer mode.
        /// </summary>
        bool RunInHardwareManufacturerMode { get; }

        /// <summary>
        /// Gets a value indicating whether the program is run in Finalize mode.
        /// </summary>
        bool RunInFinalizeMode { get; }

        /// <summary>
        /// Initializes the plug-in.
        /// </summary>
        /// <param name="installParameters">The installation parameters.</param>
        void Initialize(List<IPackageParameter> installParameters);

        /// <summary>
        /// Finalizes the plug-in.
        /// </summary>
        /// <param name="installParameters">The installation parameters.</param>
        void Finalize(List<IPackageParameter> installParameters);

        /// <summary>
        /// Install the specified msi.
        /// </summary>
        /// <param name="fileName">Msi file name.</param>
        /// <param name="installParameters">Pass install parameters.</param>
        void Install(string fileName, List<IPackageParameter> installParameters);

        /// <summary>
        /// Uninstall the specified msi.
        /// </summary>
        /// <param name="fileName">Msi file name.</param>
        /// <param name="installParameters">Pass install parameters.</param>
        void Uninstall(string fileName, List<IPackageParameter> installParameters);

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>The display name.</value>
        string DisplayName { get; set; }
    }
}
