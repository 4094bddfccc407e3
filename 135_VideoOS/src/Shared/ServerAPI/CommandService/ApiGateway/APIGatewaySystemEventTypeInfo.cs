using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Object containing System event type information.
    /// </summary>
    public class APIGatewaySystemEventTypeInfo : ISystemEventTypeInfo
    {
        /// <summary>Get/set EventTypeId</summary>
        public Guid EventTypeId { get; set; }

        /// <summary>Get/set Name</summary>
        public string Name { get; set; }

        /// <summary>Get/set Description</summary>
        public string Description { get; set; }

        /// <summary>Get/set EventSource</summary>
        public EventSource EventSource { get; set; }
    }
}
