using System;
using System.Resources;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Application resources that may need to be customized for OEMs, defaults on ProductResources.
    /// </summary>
    public interface IAppResources
    {
        /// <summary>
        /// Application version.
        /// Typically build automatically, see VersionMajor etc.
        /// </summary>
        string Version { get; }

        /// <summary>
        /// Long company name.
        /// </summary>
        string CompanyName { get; }

        /// <summary>
        /// Full application name.
        /// Typically includes the CompanyName. 
        /// Should use word 'Management' if it is the management server.
        /// ie Company Management Server.
        /// </summary>
        string ProductName { get; }

        /// <summary>
        /// Unique 6 letters vendor code. 
        /// </summary>
        string VendorCode { get; }

        /// <summary>
        /// Name of the product without company name included. 
        /// Should use word 'Management' if it is the management server.
        /// </summary>
        string ProductNameWithoutCompany { get; }

        /// <summary>
        /// Vendor id as safe for use as GUID
        /// </summary>
        Guid VendorId { get; }

        /// <summary>
        /// Whether this is an OEM product.
        /// </summary>
        bool IsOem { get; }

        /// <summary>
        /// Copyright message usually MMMM YYYY.
        /// </summary>
        string Copyright { get; }

        /// <summary>
        /// Service name of the Management Server.
        /// </summary>
        string ManagementServerServiceName { get; }

        /// <summary>
        /// Install sub directory used for the Log server
        /// </summary>
        string LogServiceInstallDirectory { get; }

        /// <summary>
        /// Company that manufactures and maintains VMS.
        /// </summary>
        string Manufacturer { get; }

        /// <summary>
        /// Email address of contact. Displayed in Add/Remove Programs
        /// </summary>
        string AddRemoveProgramContactInfo { get; }

        /// <summary>
        /// Telephone number of help desk. Displayed in Add/Remove Programs
        /// </summary>
        string AddRemoveProgramHelpTelephone { get; }

        /// <summary>
        /// Url to help desk. Displayed in Add/Remove Programs
        /// </summary>
        string AddRemoveProgramHelpUrl { get; }

        /// <summary>
        /// Url for application updates. Displayed in Add/Remove Programs
        /// </summary>
        string AddRemoveProgramUpdateUrl { get; }

        /// <summary>
        /// Start menu shortcut Admin Installation Page DisplayName
        /// </summary>
        string StartMenuShortcutAdminInstallationPageDisplayName { get; }

        /// <summary>
        /// Start menu shortcut display name name
        /// </summary>
        string StartMenuShortcutInstallationPageDisplayName { get; }

        /// <summary>
        /// Start menu shortcut Readme display name name
        /// </summary>
        string StartMenuShortcutReadmeDisplayName { get; }

        /// <summary>
        /// Start menu folder Name
        /// </summary>
        string StartMenuShortcutFolderName { get; }

        /// <summary>
        /// Start menu shortcut group folder name
        /// </summary>
        string StartMenuShortcutGroupFolderName { get; }

        /// <summary>
        /// Gets the product name of an external product, modified for OEMs
        /// </summary>
        /// <param name="externalProduct"></param>
        /// <returns></returns>
        string ExternalProductName(ExternalProduct externalProduct);

        /// <summary>
        /// Dir from 'ProgramFiles' to an 'external product' installation directory, modified for OEMs
        /// </summary>
        /// <param name="externalProduct"></param>
        /// <returns></returns>
        string ExternalProductInstallDirectory(ExternalProduct externalProduct);

        /// <summary>
        /// ManagementServerNameSimple
        /// </summary>
        string ManagementServerNameSimple { get; }

        /// <summary>
        /// Failover Management Server install directory
        /// </summary>
        string FailoverManagementServerInstallDirectory { get; }


        /// <summary>
        /// The privacy note
        /// </summary>
        string PrivacyGuide { get; }

        /// <summary>
        /// The privacy guide URL for external internet use
        /// </summary>
        string PrivacyGuideUrl { get; }

        /// <summary>
        /// Looks up a localized string based on a key.
        /// </summary>
        /// <param name="key">Resource key</param>
        string LookupResourceString(string key);
    }

    /// <summary>
    /// Class responsible of locating this application folders.
    /// </summary>
    public interface IApplicationFolderLocater
    {
        /// <summary>
        /// Retrieves this application folder in which internationalization resources files can be found.
        /// </summary>
        /// <param name="resourceFileName">This file is downloaded when the internationalization mechanism is used to localize the application</param>
        /// <returns>This application folder</returns>
        string GetApplicationFolder(string resourceFileName);
    }

    /// <summary>
    /// External products that are in some way intrinsic to the system
    /// </summary>
    public enum ExternalProduct
    {
        /// <summary>
        /// Event server product for the Management Server installer
        /// </summary>
        EventServer,
        /// <summary>
        /// Log server product for the Management Server installer
        /// </summary>
        LogServer
    }
}
