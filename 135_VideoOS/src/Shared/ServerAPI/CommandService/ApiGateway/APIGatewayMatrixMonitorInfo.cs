using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Object containing matrix monitor information.
    /// </summary>
    public class APIGatewayMatrixMonitorInfo : IMatrixMonitorInfo
    {
        /// <summary>Get/set MatrixMonitorId</summary>
        public Guid MatrixMonitorId { get; set; }

        /// <summary>Get/set Display name</summary>
        public string DisplayName { get; set; }
    }
}
