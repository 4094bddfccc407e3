using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Object containing retention settings.
    /// </summary>
    public class APIGatewayRetentionSettingInfo : IRetentionSettingInfo
    {
        /// <summary>Get/set RetentionOptions</summary>
        public IRetentionOption[] RetentionOptions { get; set; }
    }
}
