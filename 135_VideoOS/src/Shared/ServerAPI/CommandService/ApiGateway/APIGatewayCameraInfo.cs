using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Object containing camera information.
    /// </summary>
    public class APIGatewayCameraInfo : APIGatewayMediaDeviceInfo, ICameraInfo
    {
        /// <summary>Get/set MaxFPS</summary>
        public double MaxFPS { get; set; }

        /// <summary>Get/set BrowsableStream</summary>
        public bool BrowsableStream { get; set; }

        /// <summary>Get/set Streams</summary>
        public IStreamInfo[] Streams { get; set; }

        /// <summary>Get/set CameraSecurity</summary>
        public ICameraSecurityInfo CameraSecurity { get; set; }

        /// <summary>Get/set PtzSettings</summary>
        public IPtzInfo PtzSettings { get; set; }

        /// <summary>Get/set IpixSettings</summary>
        public IIpixInfo IpixSettings { get; set; }

        /// <summary>Get/set PanoramicLensSettings</summary>
        public IPanoramicLensInfo PanoramicLensSettings { get; set; } 
    }
}
