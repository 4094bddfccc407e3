/*
 * Fetches one VideoWallPreset by its string id within the request context.
 */
namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    interface IVideoWallPresetProxy
    {
        VideoWallPreset QueryVideoWallPreset(IGeminiRequestContext requestContext, string videoWallPresetId);
    }
}
