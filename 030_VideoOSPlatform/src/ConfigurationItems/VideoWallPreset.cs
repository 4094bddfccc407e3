using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// A VideoWallPreset is a configuration item
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class VideoWallPreset : IConfigurationItem
    {
        /// <summary>
        /// Creates an instance of the VideoWallPreset class
        /// </summary>
        /// <param name="serverId">The ServerId where the configuration item resides</param>
        /// <param name="videoWallPreset">Wrapped configuration item</param>
        public VideoWallPreset(ServerId serverId, ConfigurationItem videoWallPreset) : base(serverId, videoWallPreset) { }

        /// <summary>
        /// Execute the method 'Activate': shows the preset on the video wall.
        /// </summary>
        public ServerTask Activate()
        {
            try
            {
                return new ServerTask(Wrapper.ExecuteMethod("Activate", null));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "VideoWallPreset", "Unable to call method 'Activate':" + ex.Message);
            }
            return null;
        }
    }
}
