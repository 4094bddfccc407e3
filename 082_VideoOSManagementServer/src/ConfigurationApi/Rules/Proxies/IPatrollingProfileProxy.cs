/*
 * Fetches one PatrollingProfile by its string id within the request context.
 */
namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    interface IPatrollingProfileProxy
    {
        PatrollingProfile QueryPatrollingProfile(IGeminiRequestContext requestContext, string patrollingProfileId);
    }
}
