using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Object containing hardware information.
    /// </summary>
    public class APIGatewayHardwareInfo : IHardwareInfo
    {
        /// <summary>Get/set HardwareId</summary>
        public Guid HardwareId { get; set; }

        /// <summary>Get/set DeviceIds (cameras, microphones and other available devices connected to a hardware device)</summary>
        public Guid[] DeviceIds { get; set; }

        /// <summary>Get/set RecorderId</summary>
        public Guid RecorderId { get; set; }

        /// <summary>Get/set Name</summary>
        public string Name { get; set; }

        /// <summary>Get/set Description</summary>
        public string Description { get; set; }

        /// <summary>Get/set Uri</summary>
        public string Uri { get; set; }

        /// <summary>Get/set Interconnected</summary>
        public bool Interconnected { get; set; }
    }
}
