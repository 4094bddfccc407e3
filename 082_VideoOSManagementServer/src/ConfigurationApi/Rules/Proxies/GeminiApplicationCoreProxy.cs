using VideoOS.Management.Server.BusinessObjects.Filtering;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    /// <summary>
    /// A proxy to internal GeminiApplicationCore library
    /// </summary>
    internal class GeminiApplicationCoreProxy : IGeminiApplicationCoreProxy
    {
        /// <summary>
        /// Check if a feature is licensed or not.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="featureName">The name of the feature.</param>
        /// <returns>If the feature is licensed or not.</returns>
        public bool IsFeatureLicensed(IGeminiRequestContext requestContext, string featureName)
        {
            // Licensing is answered by the feature cache manager, so the result reflects that
            // cache rather than a fresh license check.
            return GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, featureName);
        }
    }
}
