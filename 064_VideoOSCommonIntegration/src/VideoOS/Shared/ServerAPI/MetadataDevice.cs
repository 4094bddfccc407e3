/*
 * Wraps a metadata device's info record as a Device and exposes its security settings. Each read
 * of MetadataDeviceAccess builds a new MetadataDeviceSecurity from the record's security part and
 * the same ServerConfig, so no security object is kept between reads.
 */
using System.Diagnostics.CodeAnalysis;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Represents metadata device
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "All dependencies are required.")]
    public sealed class MetadataDevice : Device
    {
        /// <summary>
        /// The same record is passed to the base constructor; it is kept here with its own type so
        /// its security part can be reached.
        /// </summary>
        private MetadataDeviceInfo _metadataDeviceInfo;

        /// <summary>
        /// The security access for metadata device.
        /// </summary>
        public MetadataDeviceSecurity MetadataDeviceAccess => new MetadataDeviceSecurity(ServerConfig, _metadataDeviceInfo.MetadataDeviceSecurity);

        internal MetadataDevice(ServerConfiguration serverConfiguration, MetadataDeviceInfo metadataDeviceInfo) :
            base(serverConfiguration, metadataDeviceInfo) => _metadataDeviceInfo = metadataDeviceInfo;
    }
}
