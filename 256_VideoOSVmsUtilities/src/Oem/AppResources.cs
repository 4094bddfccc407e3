/*
 * Exposes product-wide OEM branding, installer and support text as typed properties, each reading
 * one named entry from the resource package held by the ApplicationResources base class. Most
 * getters go through GetResourceString, which expects the key to exist, while LookupResourceString
 * and SupportedDeviceListUrl use the Try variant and return null for a missing key. The two
 * ExternalProduct methods map an enum value to a key and return an empty string for values they do
 * not handle. Nothing is cached here, so every access reads the package again.
 */
namespace VideoOS.Vms.Utilities.Oem
{
    using System;

    using VideoOS.Utilities.OemResource;

    public class AppResources : ApplicationResources, IAppResources
    {
    	/// <summary>
    	/// Internal, so only this assembly creates instances; the package is handed to the base
    	/// class, which performs every lookup below.
    	/// </summary>
    	internal AppResources(OemResourcePackage resourcePackage)
            : base(resourcePackage)
        {
        }

        public string CompanyName
        {
            get { return GetResourceString("CompanyName"); }
        }

    	public string ProductName
        {
        	get { return GetResourceString("ProductName"); }
        }

    	public string CalbeviaFreeLicenseSkuName
    	{
    		get { return GetResourceString("CalbeviaFreeLicenseSkuName"); }
    	}

    	public string ManagerDownloadFreeLicenseUrl
    	{
    		get { return GetResourceString("ManagerDownloadFreeLicenseUrl"); }
    	}

    	public string VendorCode
        {
            get { return GetResourceString("VendorCode"); }
        }

    	public bool IsOem
        {
            // Only a value equal to False, ignoring case, makes this false; True, empty text, any
            // other word or a null value all give true.
            get { return !String.Equals(GetResourceString("IsOemed"), bool.FalseString, StringComparison.OrdinalIgnoreCase); }
        }

    	public string ProductNameWithoutCompany
        {
            get { return GetResourceString("ProductNameWithoutCompany"); }
        }

    	public Guid VendorId
        {
            // new Guid(string) throws FormatException for text that is not a Guid and
            // ArgumentNullException for null, so a bad VendorId entry fails here.
            get { return new Guid(GetResourceString("VendorId")); }
        }

    	public string Copyright
        {
            get { return GetResourceString("Copyright"); }
        }

    	public string ManagementServerServiceName
        {
            get{ return GetResourceString("ManagementServerServiceName");}
        }

    	public string LogServiceInstallDirectory
    	{
    		get { return GetResourceString("LogServiceInstallDirectory"); }
    	}

    	/// <summary>
    	/// Same key that ExternalProductInstallDirectory reads for ExternalProduct.LogServer, so
    	/// both return the same string.
    	/// </summary>
    	public string LogServerServerInstallDir
    	{
    		get { return GetResourceString("LogServerServerInstallDir"); }
    	}

    	public string Manufacturer
        {
            get { return GetResourceString("Manufacturer"); }
        }

    	public string AddRemoveProgramContactInfo
        {
            get { return GetResourceString("AddRemoveProgramContactInfo"); }
        }

    	public string AddRemoveProgramHelpTelephone
        {
            get { return GetResourceString("AddRemoveProgramHelpTelephone"); }
        }

    	public string AddRemoveProgramHelpUrl
        {
            get { return GetResourceString("AddRemoveProgramHelpUrl"); }
        }

    	public string AddRemoveProgramUpdateUrl
        {
            get { return GetResourceString("AddRemoveProgramUpdateUrl"); }
        }

    	public string RecorderSecurityKnowledgebaseUrl
        {
            get { return GetResourceString("RecorderSecurityKnowledgebaseUrl"); }
        }

    	public string StartMenuShortcutAdminInstallationPageDisplayName
        {
            // The key puts InstallationPage first, unlike the property name; the next property
            // follows the same pattern.
            get { return GetResourceString("InstallationPageAdminStartMenuShortcutDisplayName"); }
        }

    	public string StartMenuShortcutInstallationPageDisplayName
        {
            get { return GetResourceString("InstallationPageStartMenuShortcutDisplayName"); }
        }

    	public string StartMenuShortcutReadmeDisplayName
    	{
    		get { return GetResourceString("StartMenuShortcutReadmeDisplayName"); }
    	}

    	public string StartMenuShortcutFolderName
    	{
    		get { return GetResourceString("StartMenuShortcutFolderName"); }
    	}
		
    	public string StartMenuShortcutGroupFolderName
    	{
    		get { return GetResourceString("StartMenuShortcutGroupFolderName"); }
    	}

        public string ExternalProductName(ExternalProduct externalProduct)
        {
            switch (externalProduct)
            {
                case ExternalProduct.EventServer:
                    return GetResourceString("EventServerApplicationName");
                case ExternalProduct.LogServer:
                    return GetResourceString("LogServerApplicationName");
                // Only EventServer and LogServer have keys; any other value returns an empty
                // string, not null.
                default:
                    return string.Empty;
            }
        }

        public string ExternalProductInstallDirectory(ExternalProduct externalProduct)
        {
            switch (externalProduct)
            {
                case ExternalProduct.EventServer:
                    return GetResourceString("EventServerInstallDir");
                case ExternalProduct.LogServer:
                    return GetResourceString("LogServerServerInstallDir");
                default:
                    return string.Empty;
            }
        }

    	public string ManagementServerNameSimple
        {
            get { return GetResourceString("ManagementServerNameSimple"); }
        }

    	public string FailoverManagementServerNameSimple
        {
            get { return GetResourceString("FailoverManagementServerNameSimple"); }
        }

    	public string LookupResourceString(string key)
        {
            string val = null;
            // The bool result is ignored; a missing key leaves val null, so callers get null
            // instead of an exception.
            TryGetResourceString(key, out val);
            return val;
        }

    	public string SystemRequirementsUrl
    	{
    		get { return GetResourceString("SystemRequirementsUrl"); }
    	}

        public string SupportedDeviceListUrl
        {
            get 
            {
                string val = string.Empty;

                // TryGetResourceString sets its out value to null before the lookup, so the
                // empty-string start is overwritten and a missing key returns null.
                TryGetResourceString("SupportedDeviceListUrl", out val);

                return val;
            }
        }
    }
}
