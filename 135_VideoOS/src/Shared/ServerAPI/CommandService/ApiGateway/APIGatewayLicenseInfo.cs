using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// The license for a server and its products
    /// </summary>
    public class APIGatewayLicenseInfo : ILicenseInfo
    {
        /// <summary>
        /// Id of license holder, i.e. hardware id or the recorder's asset id
        /// </summary>
        public Guid LicenseId { get; set; }

        /// <summary>
        /// Data for licensing purpose
        /// </summary>
        public string Data { get; set; }
    }
}
