/*
 * Fetches one UserDefinedEvent by its string id within the request context.
 */
namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    interface IUserDefinedEventProxy
    {
        UserDefinedEvent QueryUserDefinedEvent(IGeminiRequestContext requestContext, string eventId);
    }
}
