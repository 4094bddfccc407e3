/*
 * Presents one license detail entry as read-only properties, each fetched by name from the
 * underlying configuration item wrapper on every access, with nothing cached. LicenseDetailFolder
 * builds these through the internal constructor for each child whose ItemType is "LicenseDetail",
 * passing its own wrapper as the parent. The public constructors instead locate the item by server
 * path or FQID. Every property returns the raw string except InGrace, which is parsed to an
 * integer.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// A license detail, part of a license to a product
    [ExcludeFromCodeCoverage]
    public class LicenseDetailChildItem : IConfigurationChildItem
    {
        // When accessed from the parent folder
        internal LicenseDetailChildItem(ServerId serverId, ConfigurationItem licenseDetailChildItem, ConfigurationApiItemWrapper parentWrapper) : base(serverId, licenseDetailChildItem, parentWrapper)
        {}

        /// Required to make it load from the server
        public LicenseDetailChildItem(ServerId serverId, String path) : base(serverId, path)
        {}

        /// Creating LicenseDetailChildItem with a FQID
        public LicenseDetailChildItem(FQID fqid) : base(fqid)
        {}

        /// Property for Plugin Id
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string PluginId
	    {
            // The key string must match the property name on the item exactly, and each read goes
            // through the wrapper again.
            get { return Wrapper.GetPropertyValue("PluginId"); }
        }

        /// Property for License Type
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

        /// Property for ChangesWithoutActivation
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ChangesWithoutActivation
	    {
            get { return Wrapper.GetPropertyValue("ChangesWithoutActivation"); }
        }

        /// Property for InGrace
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int InGrace
	    {
            get
            {
                // Int32.TryParse turns "3" into 3, but null, empty, non-numeric or out-of-range
                // text such as "abc" or "3000000000" makes it fail, so the getter returns 0 and
                // callers cannot tell a real 0 from unreadable data.
                string value = Wrapper.GetPropertyValue("InGrace");
                int valueAsDecimal = 0;
                if (Int32.TryParse(value, out valueAsDecimal))
                    return valueAsDecimal;
                return 0;
            }
        }

        /// Property for GraceExpired
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GraceExpired
	    {
            get { return Wrapper.GetPropertyValue("GraceExpired"); }
        }

        /// Property for NotLicensed
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string NotLicensed
	    {
            get { return Wrapper.GetPropertyValue("NotLicensed"); }
        }

        /// Property for Note
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Note
	    {
            // Note is passed through as returned, with no trimming or null handling here.
            get { return Wrapper.GetPropertyValue("Note"); }
        }
    }
}
