/*
 * Fetches one Hardware record by its string id within the request context.
 */
namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    interface IHardwareProxy
    {
        Hardware QueryHardwareById(IGeminiRequestContext requestContext, string hardwareId);
    }
}
