using System.Linq;
using VideoOS.Management.Server.BusinessObjects.Filtering;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    /// <summary>
    /// A proxy to Patrolling Profile
    /// </summary>
    internal class PatrollingProfileProxy : IPatrollingProfileProxy
    {
        /// <summary>
        /// Queries the patrolling profile.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="id">The id.</param>
        /// <returns>The patrolling profile</returns>
        public PatrollingProfile QueryPatrollingProfile(IGeminiRequestContext requestContext, string id)
        {
            // Only a bulk query exists, so the single id is wrapped in an array.
            PatrollingProfile[] profiles = PatrollingProfile.QueryPatrollingProfiles(requestContext, new[] { id });
            // Returns null when the query returns null or an empty array.
            return profiles?.FirstOrDefault();
        }
    }
}
