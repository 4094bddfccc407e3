using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Wraps the information for an input(external sensor) device.
    /// </summary>
    public class APIGatewayInputInfo : APIGatewayMediaDeviceInfo, IInputInfo
    {
        /// <inheritdoc />
        /// <summary>
        /// Input security info
        /// </summary>
        public IInputSecurityInfo InputSecurity { get; set; }
    }
}
