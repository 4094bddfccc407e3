using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Object containing microphone information.
    /// </summary>
    public class APIGatewayMicrophoneInfo : APIGatewayMediaDeviceInfo, IMicrophoneInfo
    {
        /// <summary>Get/set MicrophoneSecurity</summary>
        public IMicrophoneSecurityInfo MicrophoneSecurity { get; set; }
    }
}
