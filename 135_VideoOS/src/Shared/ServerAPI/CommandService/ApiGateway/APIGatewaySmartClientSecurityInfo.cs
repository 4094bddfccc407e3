/*
 * Data holder implementing ISmartClientSecurityInfo with four independent bool flags, each false
 * until a caller sets it.
 */
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    public class APIGatewaySmartClientSecurityInfo : ISmartClientSecurityInfo
    {
        public bool SmartClientLive { get; set; }

        public bool SmartClientBrowse { get; set; }

        public bool SmartClientSetup { get; set; }

        public bool SmartClientReport { get; set; }
    }
}
