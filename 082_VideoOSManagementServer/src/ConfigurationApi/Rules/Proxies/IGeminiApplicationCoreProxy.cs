/*
 * Answers whether a feature, given by name, is licensed within the request context.
 */
namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    interface IGeminiApplicationCoreProxy
    {
        bool IsFeatureLicensed(IGeminiRequestContext requestContext, string featureName);
    }
}
