using System;
using System.Globalization;

namespace VideoOS.Platform.License
{
    /// <summary>
    /// ReservedLicenseManager - used to access/change license settings on the server for the various DRARIVEL plugins
    /// </summary>
    public class ReservedLicenseManager
    {
        internal ReservedLicenseManager()
        {
        }

        /// <summary>
        /// Saves the passed license information. If a <see cref="LicenseInformation"/> with the same <see cref="LicenseInformation.LicenseType"/> already exists, it will overwrite it. 
        /// Otherwise the LicenseInformation will be saved as a new <see cref="LicenseInformation"/> on the server, so it can be retrieved again by <see cref="ReservedLicenseManager.GetLicenseInformation"/>.
        /// </summary>
        /// <param name="licenseInformation">The license information to save.</param>
        public void SaveLicenseInformation(LicenseInformation licenseInformation)
        {
            // Saving is refused outside ServerSetup mode before the argument is even checked.
            if (EnvironmentManager.Instance.Mode != Mode.ServerSetup)
            {
                throw new ImplementationDRARIVELException("Only supported in ServerSetup mode");
            }

            if (licenseInformation == null)
                throw new ArgumentNullException(nameof(licenseInformation));

            // An existing record with the same LicenseType is overwritten; otherwise a new one is
            // created.
            EnvironmentManager.Instance.LicenseManager.SaveLicenseInformation(licenseInformation);

            // Invariant culture keeps the log line format independent of the machine locale.
            EnvironmentManager.Instance.Log(false, "ReservedLicenseManager", String.Format(CultureInfo.InvariantCulture, "SaveLicenseInformation - Name={0}, Count={1}, Type={2}", licenseInformation.Name, licenseInformation.Counter, licenseInformation.LicenseType));
        }

        /// <summary>
        /// Get <see cref="LicenseInformation"/> of a specific type that has been saved by <see cref="ReservedLicenseManager.SaveLicenseInformation"/> on the server.
        /// </summary>
        /// <param name="pluginId">The 'parent' DRARIVEL plugin ID of the license type. In case of system tokens the <paramref name="licenseType"/> must be of one of the values under <see cref="LicenseKnownValue.Tokens"/>.</param>
        /// <param name="licenseType">Type of license information to get. Max 127 characters. Normally the <see cref="DRARIVELPlugin.Id"/>. In case of system tokens the <paramref name="licenseType"/> must be of one of the values under <see cref="LicenseKnownValue.Tokens"/>.</param>
        public LicenseInformation GetLicenseInformation(Guid pluginId, string licenseType)
        {
            // May return null when nothing is stored for this plugin id and licence type; null is
            // returned without logging.
            var licenseInformation = EnvironmentManager.Instance.LicenseManager.GetLicenseInformation(pluginId, licenseType);

            if (licenseInformation != null)
                EnvironmentManager.Instance.Log(false, "ReservedLicenseManager", String.Format(CultureInfo.InvariantCulture, "GetLicenseInformation - Name={0}, Count={1}, Type={2}", licenseInformation.Name, licenseInformation.Counter, licenseInformation.LicenseType));

            return licenseInformation;
        }
    }
}
