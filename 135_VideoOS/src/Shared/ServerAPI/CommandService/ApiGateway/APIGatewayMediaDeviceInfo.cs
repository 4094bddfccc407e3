using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Object containing device information.
    /// </summary>
    public abstract class APIGatewayMediaDeviceInfo : APIGatewayDeviceInfo, IMediaDeviceInfo
    {
        /// <summary>Get/set Tracks</summary>
        public ITrackInfo[] Tracks { get; set; }

        /// <summary>Get/set MulticastEnabled</summary>
        public bool MulticastEnabled { get; set; }

        /// <summary>Get/set EdgeStorageSupported</summary>
        public bool EdgeStorageSupported { get; set; }

        /// <summary>Get/set EdgeStoragePlayback</summary>
        public bool EdgeStoragePlayback { get; set; }

        /// <summary>Get/set StopManualRecordingSeconds</summary>
        public int StopManualRecordingSeconds { get; set; }
    }
}
