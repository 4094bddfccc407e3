using VideoOS.Management.Server.BusinessObjects.Filtering;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    /// <summary>
    /// A proxy to Video Walls
    /// </summary>
    internal class VideoWallProxy : IVideoWallProxy
    {
        /// <summary>
        /// Queries the video wall.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="videoWallId">The video wall identifier.</param>
        /// <returns>The video wall</returns>
        public VideoWall QueryVideoWall(IGeminiRequestContext requestContext, string videoWallId)
        {
            // The video wall id is forwarded unchanged to the business layer lookup.
            return VideoWall.QueryVideoWall(requestContext, videoWallId);
        }
    }
}
