using VideoOS.Management.Server.BusinessObjects.Filtering;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    /// <summary>
    /// A proxy to Layout
    /// </summary>
    internal class LayoutProxy : ILayoutProxy
    {
        /// <summary>
        /// Queries the layout.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="layoutId">The layout identifier.</param>
        /// <returns>The layout</returns>
        public ViewLayout QueryLayout(IGeminiRequestContext requestContext, string layoutId)
        {
            // The id is passed unchanged to the view layout lookup. No parsing or null handling is
            // done here.
            return ViewLayout.QueryViewLayoutById(requestContext, layoutId);
        }
    }
}
