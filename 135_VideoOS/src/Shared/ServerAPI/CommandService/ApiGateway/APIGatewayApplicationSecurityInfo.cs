using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Object containing applications access details.
    /// </summary>
    public class APIGatewayApplicationSecurityInfo : IApplicationSecurityInfo
    {
        /// <summary>
        /// Smart Client access details
        /// </summary>
        public ISmartClientSecurityInfo SmartClientSecurity { get; set; } 
    }
}
