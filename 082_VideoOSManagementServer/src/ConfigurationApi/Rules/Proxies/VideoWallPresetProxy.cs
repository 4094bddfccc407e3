using VideoOS.Management.Server.BusinessObjects.Filtering;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    /// <summary>
    /// A proxy to Video Wall Presets
    /// </summary>
    internal class VideoWallPresetProxy : IVideoWallPresetProxy
    {
        /// <summary>
        /// Queries the video wall preset.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="videoWallPresetId">The video wall preset identifier.</param>
        /// <returns>The Video wall preset</returns>
        public VideoWallPreset QueryVideoWallPreset(IGeminiRequestContext requestContext, string videoWallPresetId)
        {
            // The preset id is forwarded unchanged. Handling of missing presets is left to the
            // business layer.
            return VideoWallPreset.QueryVideoWallPreset(requestContext, videoWallPresetId);
        }
    }
}
