/*
 * Exposes one license information item: its string properties, the three child folders found under
 * it, and actions that run license operations on the server. Folder getters scan the wrapper's
 * children on each call and wrap the first child whose ItemType matches, or return null. Each
 * action that takes arguments first calls Wrapper.ExecuteMethod with the method name to get a
 * parameters wrapper, fills it with SetProperty, then calls ExecuteMethod with the same name on it
 * and wraps the result in a ServerTask. The parameterless overloads stop after the first call and
 * hand its wrapper to a typed task class. In every action an ArgumentException is logged and
 * turned into a null return, while other exceptions propagate.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
#pragma warning disable 1591

    /// Container for license details
    [ExcludeFromCodeCoverage]
    public class LicenseInformation : IConfigurationItem
    {
        /// The corresponding ConfigurationItem must be provided by client
        public LicenseInformation(ServerId serverId, ConfigurationItem licenseInformation) : base(serverId, licenseInformation)
        {}

        /// Required to make it load from the server
        public LicenseInformation(ServerId serverId, String path) : base(serverId, path)
        {}

        /// Creating LicenseInformation with a FQID
        public LicenseInformation(FQID fqid) : base(fqid)
        {}

        /// Property for LicenseDetailFolder
        public LicenseDetailFolder LicenseDetailFolder
        {
            get
            {
                // Children is fetched anew on every access, so each read of this property goes
                // back through the wrapper and returns a new LicenseDetailFolder object.
                foreach (var item in Wrapper.Children())
                {
                    // Only the first child of this type is used, and any further matches are
                    // ignored.
                    if (item.ItemType == "LicenseDetailFolder")
                        return new LicenseDetailFolder(ServerId, item);
                }
                // Null means no child of this type exists, so callers must check before using the
                // folder.
                return null;
            }
        }

        /// Property for LicenseInstalledProductFolder
        public LicenseInstalledProductFolder LicenseInstalledProductFolder
        {
            get
            {
                // Same first-match scan as LicenseDetailFolder, keyed on a different ItemType.
                foreach (var item in Wrapper.Children())
                {
                    if (item.ItemType == "LicenseInstalledProductFolder")
                        return new LicenseInstalledProductFolder(ServerId, item);
                }
                return null;
            }
        }

        /// Property for LicenseOverviewAllFolder
        public LicenseOverviewAllFolder LicenseOverviewAllFolder
        {
            get
            {
                foreach (var item in Wrapper.Children())
                {
                    if (item.ItemType == "LicenseOverviewAllFolder")
                        return new LicenseOverviewAllFolder(ServerId, item);
                }
                return null;
            }
        }

        /// Property for Slc
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Slc
	    {
            get
            {
                return Wrapper.GetPropertyValue("Slc");
            }
        }

        /// Property for SKU
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Sku
	    {
            get
            {
                return Wrapper.GetPropertyValue("Sku");
            }
        }

        /// Property for CareLevel
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string CareLevel
	    {
            get
            {
                return Wrapper.GetPropertyValue("CareLevel");
            }
        }

        /// Property for CareId
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string CareId
	    {
            get
            {
                return Wrapper.GetPropertyValue("CareId");
            }
        }

        /// Property for ActivationAutomatic
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ActivationAutomatic
	    {
            get
            {
                // bool.TryParse accepts "true" or "false" in any letter case, with surrounding
                // whitespace; "1", "yes", empty or null fail, and the getter then reports false,
                // the same as an explicit false.
                string value = Wrapper.GetPropertyValue("ActivationAutomatic");
                bool valueAsBool;
                if (bool.TryParse(value, out valueAsBool))
                {
                    return valueAsBool;
                }
                return false;
            }
        }

        /// Activates the license with the given user name and password, optionally enabling automatic activation
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask ActivateLicense(String userName, SecureString password, bool activationAutomatic)
        {
            try
            {
                // Step one asks the item for the ActivateLicense method and receives a wrapper
                // that holds its input parameters, not yet a result.
                ConfigurationApiItemWrapper parameters = Wrapper.ExecuteMethod("ActivateLicense");
                parameters.SetProperty("UserName", userName);
                // The SecureString is handed to the wrapper as it is; this method never converts
                // it to plain text itself.
                parameters.SetProperty("Password", password);
                // Stored as "True" or "False", the text bool.ToString produces, which
                // bool.TryParse reads back.
                parameters.SetProperty("ActivationAutomatic", activationAutomatic.ToString());
                // Step two runs the method on the filled parameters wrapper, so all SetProperty
                // calls must come before it; the returned wrapper becomes the ServerTask.
                return new ServerTask(parameters.ExecuteMethod("ActivateLicense"));
            }
            catch (ArgumentException ex)
            {
                // Only ArgumentException is caught, whether it comes from either step or from
                // SetProperty; the message is logged and the method falls through to return null.
                EnvironmentManager.Instance.Log(false, "LicenseInformation", "Unable to call method 'ActivateLicense':" + ex.Message);
            }
            return null;
        }

        /// See above
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ActivateLicenseServerTask ActivateLicense()
        {
            try
            {
                // Only step one runs here: the parameters wrapper is handed unexecuted to
                // ActivateLicenseServerTask.
                return new ActivateLicenseServerTask(Wrapper.ExecuteMethod("ActivateLicense"));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "LicenseInformation", "Unable to call method 'ActivateLicense':" + ex.Message);
            }
            // Reached only after a logged ArgumentException.
            return null;
        }

        /// Requests a new license
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RequestLicense()
        {
            try
            {
                // RequestLicense takes no inputs, so both steps are chained in one expression with
                // nothing set between them.
                return new ServerTask(Wrapper.ExecuteMethod("RequestLicense").ExecuteMethod("RequestLicense"));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "LicenseInformation", "Unable to call method 'RequestLicense':" + ex.Message);
            }
            return null;
        }

        /// Changes the license using the given license
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask ChangeLicense(String license)
        {
            try
            {
                ConfigurationApiItemWrapper parameters = Wrapper.ExecuteMethod("ChangeLicense");
                // The license text is passed on as given; an empty or null value is not checked
                // here.
                parameters.SetProperty("License", license);
                return new ServerTask(parameters.ExecuteMethod("ChangeLicense"));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "LicenseInformation", "Unable to call method 'ChangeLicense':" + ex.Message);
            }
            return null;
        }

        /// See above
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ChangeLicenseServerTask ChangeLicense()
        {
            try
            {
                // Mirrors the parameterless ActivateLicense: step one only, wrapped in
                // ChangeLicenseServerTask.
                return new ChangeLicenseServerTask(Wrapper.ExecuteMethod("ChangeLicense"));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "LicenseInformation", "Unable to call method 'ChangeLicense':" + ex.Message);
            }
            return null;
        }

        /// Updates the installed license using the given license
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask UpdateLicense(String license)
        {
            try
            {
                // Same two-step pattern as ChangeLicense, using the UpdateLicense method name for
                // both calls.
                ConfigurationApiItemWrapper parameters = Wrapper.ExecuteMethod("UpdateLicense");
                parameters.SetProperty("License", license);
                return new ServerTask(parameters.ExecuteMethod("UpdateLicense"));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "LicenseInformation", "Unable to call method 'UpdateLicense':" + ex.Message);
            }
            return null;
        }

        /// See above
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public UpdateLicenseServerTask UpdateLicense()
        {
            try
            {
                // Step one only; the resulting parameters wrapper is handed to
                // UpdateLicenseServerTask.
                return new UpdateLicenseServerTask(Wrapper.ExecuteMethod("UpdateLicense"));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "LicenseInformation", "Unable to call method 'UpdateLicense':" + ex.Message);
            }
            return null;
        }

        /// Stop the automatic license activation.
        public ServerTask StopAutomaticLicenseActivation()
        {
            try
            {
                // Unlike the other actions, the wrapper returned by the single ExecuteMethod call
                // goes straight into a ServerTask, with no second call on it.
                return new ServerTask(Wrapper.ExecuteMethod("StopAutomaticLicenseActivation"));
            }
            catch (ArgumentException ex)
            {
                // Logged under the source name "StopAutomaticLicenseActivation" rather than
                // "LicenseInformation", which matters when filtering the log by source.
                EnvironmentManager.Instance.Log(false, "StopAutomaticLicenseActivation", "Unable to call method 'StopAutomaticLicenseActivation':" + ex.Message);
            }
            return null;
        }
    }
}
