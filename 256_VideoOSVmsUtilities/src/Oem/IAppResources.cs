using System;
using System.Resources;
using VideoOS.Vms.Utilities.Oem;

namespace VideoOS.Vms.Utilities.Oem
{
    /// <summary>
    /// External product identifier
    /// </summary>
    public enum ExternalProduct
    {
        /// <summary>
        /// Event server
        /// </summary>
        EventServer,

        /// <summary>
        /// Log server
        /// </summary>
        LogServer
    }

    /// <summary>
    /// Application resources.
    /// These includes all the resources that are normally provided through resource DLLs, that enables
    /// adapting the configuration applications without recompilation to other vendors
    /// and to other plug-in suites and products.
    /// </summary>
    public interface IAppResources
    {
        /// <summary>
        /// The name of the OEM company (for the applications) or the company name (for
        /// the product).
        /// </summary>
        string CompanyName { get; }

        /// <summary>
        /// The name of the product (for the applications) or the suite name (for a
        /// plug-in suite).
        /// </summary>
        string ProductName { get; }

        /// <summary>
        /// The code for the vendor number, e.g. "001" for DRARIVEL Suites.
        /// </summary>
        string VendorCode { get; }

        /// <summary>
        /// The name of the product without the company name.
        /// </summary>
        string ProductNameWithoutCompany { get; }

        /// <summary>
        /// The unique vendor ID
        /// </summary>
        Guid VendorId { get; }

        /// <summary>
        /// Is this an OEM deployment, meaning is another company than the original vendor providing
        /// the plug-ins?
        /// </summary>
        bool IsOem { get; }

        /// <summary>
        /// Returns a string designating ownership from the plug-in provider.
        /// </summary>
        string Copyright { get; }

        /// <summary>
        /// Name of the management server Windows Service.
        /// </summary>
        string ManagementServerServiceName { get; }

        /// <summary>
        /// Program subdirectory for the log server.
        /// </summary>
        string LogServiceInstallDirectory { get; }

        /// <summary>
        /// The name of the manufacturer
        /// </summary>
        string Manufacturer { get; }

        /// <summary>
        /// Contact info for Add/Remove program
        /// </summary>
        string AddRemoveProgramContactInfo { get; }

        /// <summary>
        /// Help telephone for Add/Remove program
        /// </summary>
        string AddRemoveProgramHelpTelephone { get; }

        /// <summary>
        /// Help URL for Add/Remove program
        /// </summary>
        string AddRemoveProgramHelpUrl { get; }

        /// <summary>
        /// Update URL for Add/Remove program
        /// </summary>
        string AddRemoveProgramUpdateUrl { get; }

        /// <summary>
        /// Displayed start menu shortcut group name for the admin installation package
        /// </summary>
        string StartMenuShortcutAdminInstallationPageDisplayName { get; }

        /// <summary>
        /// Displayed start menu shortcut group name for the end user package
        /// </summary>
        string StartMenuShortcutInstallationPageDisplayName { get; }

        /// <summary>
        /// Displayed start menu shortcut group name for the readme
        /// </summary>
        string StartMenuShortcutReadmeDisplayName { get; }

        /// <summary>
        /// Start menu shortcut folder name
        /// </summary>
        string StartMenuShortcutFolderName { get; }

        /// <summary>
        /// Start menu group folder name
        /// </summary>
        string StartMenuShortcutGroupFolderName { get; }

        /// <summary>
        /// Returns the name of an external product
        /// </summary>
        /// <param name="externalProduct">External product</param>
        /// <returns>Product name</returns>
        string ExternalProductName(ExternalProduct externalProduct);

        /// <summary>
        /// Returns the installation directory of an external product
        /// </summary>
        /// <param name="externalProduct">External product</param>
        /// <returns>Installation directory</returns>
        string ExternalProductInstallDirectory(ExternalProduct externalProduct);

        /// <summary>
        /// The displayed name of the running management server instance.
        /// </summary>
        string ManagementServerNameSimple { get; }

        /// <summary>
        /// The displayed name of the opposite management server instance, 
        /// to which the system has failed over.
        /// This will typically be the name of the failover manaement server.
        /// </summary>
        string FailoverManagementServerNameSimple { get; }

        /// <summary>
        /// Looks up an attribute value from a resource file.
        /// </summary>
        /// <param name="key">Attribute name</param>
        /// <returns>Attribute value, or null if not found</returns>
        string LookupResourceString(string key);

        /// <summary>
        /// The displayed URL for the system requirements.
        /// </summary>
        string SystemRequirementsUrl { get; }

        /// <summary>
        /// The displayed URL for the supported device list.
        /// </summary>
        string SupportedDeviceListUrl { get; }
    }
}
