/*
 * Looks up a Site by string id, or the home site without an id.
 */
namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    interface ISiteProxy
    {
        Site QuerySite(IGeminiRequestContext requestContext, string siteId);
        Site QueryHomeSite(IGeminiRequestContext requestContext);
    }
}
