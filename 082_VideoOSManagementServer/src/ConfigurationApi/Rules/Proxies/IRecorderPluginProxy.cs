/*
 * Reads recorder plugin data, either one entry by string id or an array from a call that takes no
 * filter.
 */
namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    interface IRecorderPluginProxy
    {
        RecorderPluginData QueryPluginById(IGeminiRequestContext requestContext, string id);
        RecorderPluginData[] QueryPlugins(IGeminiRequestContext requestContext);
    }
}
