/*
 * Fetches one ViewLayout by its string id within the request context.
 */
namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    interface ILayoutProxy
    {
        ViewLayout QueryLayout(IGeminiRequestContext requestContext, string layoutId);
    }
}
