using VideoOS.Management.Server.BusinessObjects.Filtering;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    /// <summary>
    /// A proxy to Sites
    /// </summary>
    internal class SiteProxy : ISiteProxy
    {
        /// <summary>
        /// Queries the site with the specified site id.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="siteId">The site identifier.</param>
        /// <returns>The site.</returns>
        public Site QuerySite(IGeminiRequestContext requestContext, string siteId)
        {
            // The site id is passed unchanged to the business layer.
            return Site.QuerySite(requestContext, siteId);
        }

        /// <summary>
        /// Queries the site that the user is connected too.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <returns>The site.</returns>
        public Site QueryHomeSite(IGeminiRequestContext requestContext)
        {
            // The home site is the one the request's user is connected to, not a site chosen by
            // id.
            return Site.QueryHomeSite(requestContext);
        }
    }
}
