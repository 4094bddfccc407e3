using System;
using System.Collections.ObjectModel;
using VideoOS.CustomDevelopment.AlarmMatrix.Common;
using VideoOS.Platform;
using VideoOS.Platform.License;

namespace VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin
{
    /// <summary>
    /// The alarm matrix's site licence: the definition requests one site licence of its own type,
    /// and its view item and options are offered only while the host's licence manager holds that
    /// licence activated and not expired.
    /// </summary>
    internal static class SiteLicenseHandler
    {
        internal static bool LicenseOK
        {
            get
            {
                LicenseManager licenseManager = EnvironmentManager.Instance.LicenseManager;
                if (licenseManager == null)
                    return false;
                LicenseInformation license = licenseManager.GetLicense(Constants.AlarmMatrixPluginId, AlarmMatrixDefinition.AlarmMatrixLicenseId);
                return license != null && license.Expire > DateTime.Now;
            }
        }

        internal static Collection<LicenseInformation> GetLicenseInformations()
        {
            return new Collection<LicenseInformation>
            {
                new LicenseInformation
                {
                    PluginId = Constants.AlarmMatrixPluginId,
                    Name = ProductInfo.ProductName,
                    LicenseType = AlarmMatrixDefinition.AlarmMatrixLicenseId,
                    IsSiteLicense = true
                }
            };
        }
    }
}
