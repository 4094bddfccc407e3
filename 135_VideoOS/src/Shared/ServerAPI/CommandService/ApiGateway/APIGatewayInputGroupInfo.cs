using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Object containing input group information
    /// </summary>
    public class APIGatewayInputGroupInfo : APIGatewayGroupInfo, IInputGroupInfo
    {
        /// <inheritdoc />
        public IInputGroupInfo[] InputGroups { get; set; }

        /// <inheritdoc />
        public Guid[] Inputs { get; set; }
    }
}
