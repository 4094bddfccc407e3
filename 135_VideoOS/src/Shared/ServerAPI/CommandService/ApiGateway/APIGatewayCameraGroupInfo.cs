using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Object containing camera group information
    /// </summary>
    public class APIGatewayCameraGroupInfo : APIGatewayGroupInfo, ICameraGroupInfo
    {
        /// <inheritdoc />
        public ICameraGroupInfo[] CameraGroups { get; set; }

        /// <inheritdoc />
        public Guid[] Cameras { get; set; }
    }
}
