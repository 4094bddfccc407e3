using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Object containing bookmark settings.
    /// </summary>
    public class APIGatewayBookmarkSettingInfo : IBookmarkSettingInfo
    {
        /// <summary>Get/set DefaultPreTimeSec</summary>
        public int DefaultPreTimeSec { get; set; }

        /// <summary>Get/set DefaultPostTimeSec</summary>
        public int DefaultPostTimeSec { get; set; }
    }
}
