using VideoOS.Management.Server.BusinessObjects.Filtering;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    /// <summary>
    /// A proxy to TimeProfile
    /// </summary>
    internal class TimeProfileProxy : ITimeProfileProxy
    {
        /// <summary>
        /// Queries the time profile.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="timeProfileId">The time profile identifier.</param>
        /// <returns>The time profile</returns>
        public TimeProfile QueryTimeProfile(IGeminiRequestContext requestContext, string timeProfileId)
        {
            // The time profile id is passed unchanged. Handling of unknown ids is left to the
            // business layer.
            return TimeProfile.QueryTimeProfile(requestContext, timeProfileId);

        }
    }
}
