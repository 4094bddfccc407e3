/*
 * Fixed names shared by the gateway setup code. GatewayServicePath is the URL path that UriHelper
 * appends to the gateway address.
 */
namespace VideoOS.GatewayService.Utilities
{
    public class GatewayConstants
    {
        public const string GatewayConfigFile = "appsettings.json";

        public const string GatewayServicePath = "/API/";

        public const string GatewayServiceName = "API Gateway Service";

        public const string GatewayServiceAppPool = "VideoOS ApiGateway AppPool";
    }
}
