using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Object containing device information.
    /// </summary>
    public abstract class APIGatewayDeviceInfo : IDeviceInfo
    {
        /// <summary>Get/set RecorderId</summary>
        public Guid RecorderId { get; set; }

        /// <summary>Get/set DeviceId</summary>
        public Guid DeviceId { get; set; }

        /// <summary>Get/set HardwareId</summary>
        public Guid HardwareId { get; set; }

        /// <summary>Get/set Name</summary>
        public string Name { get; set; }

        /// <summary>Get/set Description</summary>
        public string Description { get; set; }

        /// <summary>Get/set Shortcut</summary>
        public string Shortcut { get; set; }

        /// <summary>Get/set DeviceIndex</summary>
        public int DeviceIndex { get; set; }

        /// <summary>Get/set GisPoint</summary>
        public string GisPoint { get; set; }

        /// <summary>Get/set ShortName</summary>
        public string ShortName { get; set; }

        /// <summary>Get/set Icon</summary>
        public int Icon { get; set; }

        /// <summary>Direction of coverage</summary>
        public double CoverageDirection { get; set; }

        /// <summary>Depth of coverage</summary>
        public double CoverageDepth { get; set; }

        /// <summary>Field of view of coverage</summary>
        public double CoverageFieldOfView { get; set; }
    }
}
