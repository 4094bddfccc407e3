using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Option available in the Management Server's configuration.
    /// </summary>
    public class APIGatewayServerOption : IServerOption
    {
        /// <summary>Get/set the key</summary>
        public string Key { get; set; }

        /// <summary>Get/set the value</summary>
        public string Value { get; set; }
    }
}
