using System.Diagnostics.CodeAnalysis;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Represents the metadata device security
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "All dependencies are required.")]
    public sealed class MetadataDeviceSecurity : ConfigurationItem
    {
        /// <summary>
        /// Each permission property reads this field on every call; nothing here checks it for
        /// null, and a null info makes each property throw on access.
        /// </summary>
        private MetadataDeviceSecurityInfo _metadataDeviceSecurityInfo;

        /// <summary>
        /// Gets a value indicating whether live is set.
        /// </summary>
        /// <value><c>true</c> if live is set; otherwise, <c>false</c>.</value>
        public bool Live => _metadataDeviceSecurityInfo.Live;

        /// <summary>
        /// Gets a value indicating whether browse is set.
        /// </summary>
        /// <value><c>true</c> if browse is set; otherwise, <c>false</c>.</value>
        public bool Browse => _metadataDeviceSecurityInfo.Browse;

        /// <summary>
        /// Gets a value indicating whether export database is set.
        /// </summary>
        /// <value><c>true</c> if Export Database is set; otherwise, <c>false</c>.</value>
        public bool ExportDatabase => _metadataDeviceSecurityInfo.ExportDatabase;

        internal MetadataDeviceSecurity(ServerConfiguration serverConfiguration, MetadataDeviceSecurityInfo metadataDeviceSecurityInfo) :
            base(serverConfiguration)
        {
            // The info object is stored as given, so the permissions follow whatever that object
            // holds when read.
            _metadataDeviceSecurityInfo = metadataDeviceSecurityInfo;
        }
    }
}
