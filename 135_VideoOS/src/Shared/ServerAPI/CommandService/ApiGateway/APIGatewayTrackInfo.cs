using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Object containing track information.
    /// </summary>
    public class APIGatewayTrackInfo : ITrackInfo
    {
        /// <summary>Get/set TrackId</summary>
        public Guid TrackId { get; set; }

        /// <summary>Get/set Edge</summary>
        public bool Edge { get; set; }
    }
}
