using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// An installed product with license
    [ExcludeFromCodeCoverage]
    public class LicenseInstalledProductChildItem : IConfigurationChildItem
    {
        // When accessed from the parent folder
        internal LicenseInstalledProductChildItem(ServerId serverId, ConfigurationItem licenseInstalledProductChildItem, ConfigurationApiItemWrapper parentWrapper) : base(serverId, licenseInstalledProductChildItem, parentWrapper)
        {}

        /// Required to make it load from the server
        public LicenseInstalledProductChildItem(ServerId serverId, String path) : base(serverId, path)
        {}

        /// Creating LicenseInstalledProductChildItem with a FQID
        public LicenseInstalledProductChildItem(FQID fqid) : base(fqid)
        {}

        /// Property for Product DisplayName
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ProductDisplayName
	    {
            // All values are read-only strings passed through unparsed from the server.
            get { return Wrapper.GetPropertyValue("ProductDisplayName"); }
        }

        /// Property for Plugin Id
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string PluginId
	    {
            get { return Wrapper.GetPropertyValue("PluginId"); }
        }

        /// Property for Slc
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Slc
	    {
            get { return Wrapper.GetPropertyValue("Slc"); }
        }

        /// Property for ExpirationDate
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ExpirationDate
	    {
            // ExpirationDate is returned as the server's text, not as a DateTime, so its format is
            // whatever the server sends.
            get { return Wrapper.GetPropertyValue("ExpirationDate"); }
        }

        /// Property for Care Plus
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string CarePlus
	    {
            get { return Wrapper.GetPropertyValue("CarePlus"); }
        }

        /// Property for Care Premium
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string CarePremium
	    {
            get { return Wrapper.GetPropertyValue("CarePremium"); }
        }

        /// Property for PuAc
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string PuAc
	    {
            get { return Wrapper.GetPropertyValue("PuAc"); }
        }
    }
}
