/*
 * Fetches one TimeProfile by its string id within the request context.
 */
namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    interface ITimeProfileProxy
    {
        TimeProfile QueryTimeProfile(IGeminiRequestContext requestContext, string timeProfileId);
    }
}
