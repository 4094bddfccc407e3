using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Capabilities supported for Ptz control of the camera device.
    /// </summary>
    public class APIGatewayCapabilityInfo : ICapabilityInfo
    {
        /// <summary>Get/set CapabilityId</summary>
        public Guid CapabilityId { get; set; }

        /// <summary>Get/set Name</summary>
        public string Name { get; set; }

        /// <summary>Get/set Absolute</summary>
        public bool Absolute { get; set; }

        /// <summary>Get/set Relative</summary>
        public bool Relative { get; set; }

        /// <summary>Get/set Start</summary>
        public bool Start { get; set; }

        /// <summary>Get/set Stop</summary>
        public bool Stop { get; set; }

        /// <summary>Get/set Speed</summary>
        public bool Speed { get; set; }

        /// <summary>Get/set Automatic</summary>
        public bool Automatic { get; set; }
    }
}
