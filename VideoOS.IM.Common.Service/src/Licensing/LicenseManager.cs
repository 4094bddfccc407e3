using System;
using VideoOS.IM.Common.GlobalDefinitions.Utilities;
using VideoOS.Platform;
using VideoOS.Platform.License;

namespace VideoOS.IM.Common.Service.Licensing
{
    /// <summary>
    /// The incident manager's licence: the licence of type <see cref="Constants.IncidentManagerLicenseId"/>
    /// that the site's licence activates for the incident manager plug-in.
    /// </summary>
    public sealed class LicenseManager
    {
        private static readonly Lazy<LicenseManager> LazyInstance = new Lazy<LicenseManager>(() => new LicenseManager());

        private LicenseManager() { }

        public static LicenseManager Instance => LazyInstance.Value;

        /// <summary>
        /// The activated licence, read from the platform's licence manager on each use; null where the
        /// site has none (or no licence manager is there).
        /// </summary>
        public LicenseInformation LicenseInfo =>
            EnvironmentManager.Instance?.LicenseManager?.GetLicense(Constants.IncidentManagerPluginId, Constants.IncidentManagerLicenseId);

        /// <summary>
        /// A new request for the incident manager's licence.
        /// </summary>
        public LicenseInformation LicenseRequest => new LicenseInformation
        {
            PluginId = Constants.IncidentManagerPluginId,
            LicenseType = Constants.IncidentManagerLicenseId
        };

        /// <summary>
        /// True when the activated licence's expiry date has passed.
        /// </summary>
        public bool IsLicenseExpired
        {
            get
            {
                var licenseInfo = LicenseInfo;
                return licenseInfo != null && licenseInfo.Expire < DateTime.Now;
            }
        }
    }
}
