using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Object containing speaker information.
    /// </summary>
    public class APIGatewaySpeakerInfo : APIGatewayMediaDeviceInfo, ISpeakerInfo
    {
        /// <summary>Get/set SpeakerSecurity</summary>
        public ISpeakerSecurityInfo SpeakerSecurity { get; set; }
    }
}
