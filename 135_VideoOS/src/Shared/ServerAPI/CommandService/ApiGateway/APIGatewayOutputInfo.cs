using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Wraps the information for an output device.
    /// </summary>
    public class APIGatewayOutputInfo : APIGatewayMediaDeviceInfo, IOutputInfo
    {
        /// <inheritdoc />
        /// <summary>
        /// Output security info
        /// </summary>
        public IOutputSecurityInfo OutputSecurity { get; set; }
    }
}
