using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Object containing output group information
    /// </summary>
    public class APIGatewayOutputGroupInfo : APIGatewayGroupInfo, IOutputGroupInfo
    {
        /// <inheritdoc />
        public IOutputGroupInfo[] OutputGroups { get; set; }

        /// <inheritdoc />
        public Guid[] Outputs { get; set; }
    }
}
