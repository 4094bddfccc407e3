using System.Linq;
using VideoOS.Management.Server.BusinessObjects.Filtering;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    /// <summary>
    /// A proxy to RecorderPlugin
    /// </summary>
    internal class RecorderPluginProxy : IRecorderPluginProxy
    {
        /// <summary>
        /// Queries the plugin by id
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="id">The id</param>
        /// <returns>The plugin</returns>
        public RecorderPluginData QueryPluginById(IGeminiRequestContext requestContext, string id)
        {
            // A single lookup by string id, passed through unchanged.
            return RecorderPluginData.QueryPluginById(requestContext, id);
        }

        /// <summary>
        /// Queries the plugins.
        /// </summary>
        /// <returns>The plugins</returns>
        public RecorderPluginData[] QueryPlugins(IGeminiRequestContext requestContext)
        {
            // ToArray materialises the sequence, so callers get a snapshot rather than a lazy
            // query.
            return RecorderPluginData.QueryPlugins(requestContext).ToArray();
        }
    }
}
