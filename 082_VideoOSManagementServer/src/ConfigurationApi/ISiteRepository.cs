/*
 * Reads the site hierarchy: all slave sites or those under a parent id, one site by id, the home
 * site, and server information.
 */
namespace VideoOS.Management.Server.ConfigurationApi
{
    internal interface ISiteRepository
    {
        Site[] QuerySlaveSites(
            IGeminiRequestContext requestContext);

        Site[] QuerySlaveSites(
            IGeminiRequestContext requestContext,
            string parentId);

        Site QuerySite(
            IGeminiRequestContext requestContext, string id);

        Site QueryHomeSite(
            IGeminiRequestContext requestContext);

        ServerInformation GetServerInformation(
            IGeminiRequestContext requestContext);
    }
}
