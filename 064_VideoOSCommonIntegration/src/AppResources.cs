using System;
using VideoOS.Utilities.OemResource;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Gets specific resources from the OEM resource package.
    /// </summary>
    public class AppResources : ApplicationResources, IAppResources
    {
        #region Constructor

        /// <summary>
        /// Internal, so instances only come from inside this assembly.
        /// </summary>
        internal AppResources(OemResourcePackage resourcePackage)
            : base(resourcePackage)
        {
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the company or organization name.
        /// </summary>
        public string CompanyName
        {
            get { return GetResourceString("CompanyName"); }
        }

        /// <summary>
        /// Gets the product name.
        /// </summary>
        public string ProductName
        {
            get { return GetResourceString("ProductName"); }
        }

        /// <summary>
        /// Gets the registry name of the free version of MeltaLio.
        /// </summary>
        public string CalbeviaFreeLicenseSkuName
        {
            get { return GetResourceString("CalbeviaFreeLicenseSkuName"); }
        }

        /// <summary>
        /// Gets the URL for obtaining the free version of MeltaLio.
        /// </summary>
        public string ManagerDownloadFreeLicenseUrl
        {
            get { return GetResourceString("ManagerDownloadFreeLicenseUrl"); }
        }

        /// <summary>
        /// Gets the URL for the reseller site.
        /// </summary>
        public string ProductResellerUrl
        {
            get { return GetResourceString("ProductResellerUrl"); }
        }

        /// <summary>
        /// Gets the code that relates to version information object.
        /// </summary>
        public string VendorCode
        {
            get { return GetResourceString("VendorCode"); }
        }

        /// <summary>
        /// Gets the product name without the company part.
        /// </summary>
        public string ProductNameWithoutCompany
        {
            get { return GetResourceString("ProductNameWithoutCompany"); }
        }

        /// <summary>
        /// Gets the vendor Id of the product.
        /// </summary>
        public Guid VendorId
        {
            // A missing key or text that is not a GUID throws.
            get { return new Guid(GetResourceString("VendorId")); }
        }

        /// <summary>
        /// Gets a value indicating whether the original vendor or an OEM company owns this version package.
        /// </summary>
        public bool IsOem
        {
            // Any value other than "False" in any case counts as OEM, so a missing key throws but
            // a value such as "no" gives true.
            get { return !string.Equals(GetResourceString("IsOemed"), bool.FalseString, StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// Gets the copy rights keyword.
        /// </summary>
        public string Copyright
        {
            get { return GetResourceString("Copyright"); }
        }

        /// <summary>
        /// Gets the management server service name.
        /// </summary>
        public string ManagementServerServiceName
        {
            get { return GetResourceString("ManagementServerServiceName"); }
        }

        /// <summary>
        /// Gets the log service installation directory.
        /// </summary>
        public string LogServiceInstallDirectory
        {
            get { return GetResourceString("LogServiceInstallDirectory"); }
        }

        /// <summary>
        /// Gets the log server server installation directory.
        /// </summary>
        public string LogServerServerInstallDir
        {
            // Same key that ExternalProductInstallDirectory uses for the log server.
            get { return GetResourceString("LogServerServerInstallDir"); }
        }

        /// <summary>
        /// Gets the manufacturer of the product.
        /// </summary>
        public string Manufacturer
        {
            get { return GetResourceString("Manufacturer"); }
        }

        /// <summary>
        /// Gets the contact information for the product.
        /// </summary>
        public string AddRemoveProgramContactInfo
        {
            get { return GetResourceString("AddRemoveProgramContactInfo"); }
        }

        /// <summary>
        /// Gets the help telephone number.
        /// </summary>
        public string AddRemoveProgramHelpTelephone
        {
            get { return GetResourceString("AddRemoveProgramHelpTelephone"); }
        }

        /// <summary>
        /// Gets the URL for help on this product.
        /// </summary>
        public string AddRemoveProgramHelpUrl
        {
            get { return GetResourceString("AddRemoveProgramHelpUrl"); }
        }

        /// <summary>
        /// Gets the URL for the software update information.
        /// </summary>
        public string AddRemoveProgramUpdateUrl
        {
            get { return GetResourceString("AddRemoveProgramUpdateUrl"); }
        }

        /// <summary>
        /// Gets the URL for the Knowledgebase article that describes security issues.
        /// </summary>
        public string RecorderSecurityKnowledgebaseUrl
        {
            get { return GetResourceString("RecorderSecurityKnowledgebaseUrl"); }
        }

        /// <summary>
        /// Gets the display name for the start menu shortcut embedded in the installer UI.
        /// </summary>
        public string StartMenuShortcutAdminInstallationPageDisplayName
        {
            // The property name and the resource key use different word order; the key is the one
            // stored in the package.
            get { return GetResourceString("InstallationPageAdminStartMenuShortcutDisplayName"); }
        }

        /// <summary>
        /// Gets the display name for the start menu shortcut embedded in the installer UI.
        /// </summary>
        public string StartMenuShortcutInstallationPageDisplayName
        {
            get { return GetResourceString("InstallationPageStartMenuShortcutDisplayName"); }
        }

        /// <summary>
        /// Gets the display name for the readme start menu shortcut.
        /// </summary>
        public string StartMenuShortcutReadmeDisplayName
        {
            get { return GetResourceString("StartMenuShortcutReadmeDisplayName"); }
        }

        /// <summary>
        /// Gets the folder name to use for the start menu shortcuts.
        /// </summary>
        public string StartMenuShortcutFolderName
        {
            get { return GetResourceString("StartMenuShortcutFolderName"); }
        }

        /// <summary>
        /// Gets the group folder name to use for the start menu shortcuts.
        /// </summary>
        public string StartMenuShortcutGroupFolderName
        {
            get { return GetResourceString("StartMenuShortcutGroupFolderName"); }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Gets the name of the external product.
        /// </summary>
        /// <param name="externalProduct">Specifies what external product to get the name for.</param>
        /// <returns>Product name.</returns>
        public string ExternalProductName(ExternalProduct externalProduct)
        {
            // An unknown product gives an empty string, never null.
            switch (externalProduct)
            {
                case ExternalProduct.EventServer:
                    return GetResourceString("EventServerApplicationName");
                case ExternalProduct.LogServer:
                    return GetResourceString("LogServerApplicationName");
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gets the install directory for a specified external server application.
        /// </summary>
        /// <param name="externalProduct">Specifies what external product to get the install directory for.</param>
        /// <returns>String containing the install directory.</returns>
        public string ExternalProductInstallDirectory(ExternalProduct externalProduct)
        {
            switch (externalProduct)
            {
                case ExternalProduct.EventServer:
                    return GetResourceString("EventServerInstallDir");
                case ExternalProduct.LogServer:
                    // The log server entry reads the same key as LogServerServerInstallDir.
                    return GetResourceString("LogServerServerInstallDir");
                default:
                    return string.Empty;
            }
        }

        #endregion

        /// <summary>
        /// Gets the name of the Management Server without the OEM name prepended.
        /// </summary>
        public string ManagementServerNameSimple
        {
            get { return GetResourceString("ManagementServerNameSimple"); }
        }

        /// <summary>
        /// Gets the directory name for the failover Management Server install.
        /// </summary>
        public string FailoverManagementServerInstallDirectory
        {
            get { return GetResourceString("FailoverManagementServerInstallDir"); }
        }

        /// <summary>
        /// Gets the link to the privacy guide.
        /// </summary>
        public string PrivacyGuide
        {
            get { return GetResourceString("PrivacyGuide"); }
        }

        /// <summary>
        /// Gets the URL to the privacy guide.
        /// </summary>
        public string PrivacyGuideUrl
        {
            get { return GetResourceString("PrivacyGuideUrl"); }
        }

        /// <summary>
        /// Gets the string value of the specified resource item.
        /// </summary>
        /// <param name="key">The resource item name.</param>
        /// <returns>The string value of the resource string according to the current culture and cutlure extension conventions.</returns>
        public string LookupResourceString(string key)
        {
            string resultString = null;
            // The return flag is ignored; a missing key gives null, but a non-string item still
            // throws.
            TryGetResourceString(key, out resultString);

            return resultString;
        }

    }
}
