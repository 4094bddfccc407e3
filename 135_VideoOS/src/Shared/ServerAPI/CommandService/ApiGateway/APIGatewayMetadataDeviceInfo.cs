using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Object containing metadata device information (for alarms).
    /// </summary>
    public class APIGatewayMetadataDeviceInfo : APIGatewayMediaDeviceInfo, IMetadataDeviceInfo
    {
        /// <summary>Get/set MetadataDeviceSecurity</summary>
        public IMetadataDeviceSecurityInfo MetadataDeviceSecurity { get; set; }

        /// <summary>Get/set MetadataTypes</summary>
        public IMetadataTypeInfo[] MetadataTypes { get; set; }
    }
}
