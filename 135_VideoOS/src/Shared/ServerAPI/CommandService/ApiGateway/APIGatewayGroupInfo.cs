using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Object containing group information
    /// </summary>
    public abstract class APIGatewayGroupInfo : IGroupInfo
    {
        /// <summary>Get/set GroupId</summary>
        public Guid GroupId { get; set; }

        /// <summary>Get/set Name</summary>
        public string Name { get; set; }

        /// <summary>Get/set Description</summary>
        public string Description { get; set; }
    }
}
