namespace VideoOS.Installer.Interfaces
{
    using System.Collections.Generic;

    /// <summary>
    /// An interface defining the methods and properties for creating and exposing the pages for an installation wizard.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IWizardPageProvider
    {
        /// <summary>
        /// Gets the wizard pages.
        /// </summary>
        /// <returns>A collection of the pages.</returns>
        List<IWizardPage> GetWizardPages();

        /// <summary>
        /// Creates an instance of the required page by its name.
        /// </summary>
        /// <param name="name">The name of the page.</param>
        /// <returns>The page it is requested.</returns>
        IWizardPage CreateInstance(string name);

        /// <summary>
        /// Gets the wizard pages for the uninstall wizard.
        /// </summary>
        /// <returns>A collection of the pages.</returns>
        List<IWizardPage> GetWizardPagesUninstallation();
    }
}
