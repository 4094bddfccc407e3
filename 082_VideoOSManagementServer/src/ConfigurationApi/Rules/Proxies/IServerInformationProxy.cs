/*
 * Returns a ServerInformation object for the given request context.
 */
namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    interface IServerInformationProxy
    {
        ServerInformation GetServerInformation(IGeminiRequestContext requestContext);
    }
}
