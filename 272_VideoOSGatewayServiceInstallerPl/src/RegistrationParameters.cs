/*
 * Bundles the management server address, gateway web site id, whether the gateway is secure, and a
 * service registration proxy into one settable object.
 */
using VideoOS.WebService.Common.ServiceRegistrationService;

namespace VideoOS.GatewayService.InstallerPlugin
{
    public class RegistrationParameters
    {
        public string ManagementServerAddress { get; set; }
        public string GatewayServiceWebSiteId { get; set; }
        public bool IsGatewayServiceSecure { get; set; }
        public IServiceRegistrationServiceProxy ServiceRegistrationProxy { get; set; }
    }
}
