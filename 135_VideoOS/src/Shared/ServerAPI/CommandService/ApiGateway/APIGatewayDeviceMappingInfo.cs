using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Mapping device A (master) to device B (slave)
    /// </summary>
    public class APIGatewayDeviceMappingInfo : IDeviceMappingInfo
    {
        /// <summary>
        /// Device A, i.e. master device
        /// </summary>
        public Guid DeviceA { get; set; }

        /// <summary>
        /// Device B, i.e. slave device
        /// </summary>
        public Guid DeviceB { get; set; }
    }
}
