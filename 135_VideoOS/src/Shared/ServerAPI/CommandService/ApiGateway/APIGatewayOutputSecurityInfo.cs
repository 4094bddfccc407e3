using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Object containing device security information for output device.
    /// </summary>
    public class APIGatewayOutputSecurityInfo : IOutputSecurityInfo
    {
        /// <summary>Get/set Activate</summary>
        public bool Activate { get; set; }
    }
}
