using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Object containing stream information.
    /// </summary>
    public class APIGatewayStreamInfo : IStreamInfo
    {
        /// <summary>Get/set StreamId</summary>
        public Guid StreamId { get; set; }

        /// <summary>Get/set Name</summary>
        public string Name { get; set; }

        /// <summary>Get/set Default</summary>
        public bool Default { get; set; }
    }
}
