/*
 * Fetches one Monitor by its string id within the request context.
 */
namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    interface IMonitorProxy
    {
        Monitor QueryMonitor(IGeminiRequestContext requestContext, string monitorId);
    }
}
