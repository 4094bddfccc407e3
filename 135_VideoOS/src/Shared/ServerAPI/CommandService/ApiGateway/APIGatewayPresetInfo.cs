using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Contains information about a single Ptz preset
    /// </summary>
    public class APIGatewayPresetInfo : IPresetInfo
    {
        /// <summary>Get/set Name</summary>
        public string Name { get; set; }

        /// <summary>Get/set Position</summary>
        public IPositionInfo Position { get; set; }

        /// <summary>Get/set Shortcut</summary>
        public string Shortcut { get; set; }

        /// <summary>Get/set Id</summary>
        public Guid Id { get; set; }

        /// <summary>Get/set Locked</summary>
        public bool Locked { get; set; }
    }
}
