using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// An license overview entity
    [ExcludeFromCodeCoverage]
    public class LicenseOverviewAllChildItem : IConfigurationChildItem
    {
        // When accessed from the parent folder
        internal LicenseOverviewAllChildItem(ServerId serverId, ConfigurationItem licenseOverviewAllChildItem, ConfigurationApiItemWrapper parentWrapper) : base(serverId, licenseOverviewAllChildItem, parentWrapper)
        {}

        /// Required to make it load from the server
        public LicenseOverviewAllChildItem(ServerId serverId, String path) : base(serverId, path)
        {}

        /// Creating LicenseOverviewAllChildItem with a FQID
        public LicenseOverviewAllChildItem(FQID fqid) : base(fqid)
        {}

        /// Property for Plugin Id
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string PluginId
	    {
            // Read-only pass-throughs of the server's string values; Activated is not parsed.
            get { return Wrapper.GetPropertyValue("PluginId"); }
        }

        /// Property for LicenseType
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string LicenseType
	    {
            get { return Wrapper.GetPropertyValue("LicenseType"); }
        }

        /// Property for Activated
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Activated
	    {
            get { return Wrapper.GetPropertyValue("Activated"); }
        }
    }
}
