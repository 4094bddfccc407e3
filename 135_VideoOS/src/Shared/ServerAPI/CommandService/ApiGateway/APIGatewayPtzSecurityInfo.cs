using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Object containing device security information for PTZ
    /// </summary>
    public class APIGatewayPtzSecurityInfo : IPtzSecurityInfo
    {
        /// <summary>
        /// Ptz manual
        /// </summary>
        public bool ManualControl { get; set; }

        /// <summary>
        /// Ptz preset
        /// </summary>
        public bool PresetControl { get; set; }

        /// <summary>
        /// Ptz reserve
        /// </summary>
        public bool ReserveControl { get; set; }
    }
}
