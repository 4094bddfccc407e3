using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Object containing device security information for input device(external sensor).
    /// </summary>
    public class APIGatwayInputSecurityInfo : IInputSecurityInfo
    {
        /// <summary>Get/set ReadInput</summary>
        public bool ReadInput { get; set; }
    }
}
