/*
 * Fetches one VideoWall by its string id within the request context.
 */
namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    interface IVideoWallProxy
    {
        VideoWall QueryVideoWall(IGeminiRequestContext requestContext, string videoWallId);
    }
}
