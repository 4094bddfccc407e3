using System;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Common.Integration.Plugins
{
    /// <summary>
    /// A recorder plug-in's settings: its id and the settings a device starts from.
    /// </summary>
    public class PluginSettings
    {
        public PluginSettings(Guid pluginId, Settings defaultSettings)
        {
            PluginId = pluginId;
            DefaultSettings = defaultSettings ?? throw new ArgumentNullException(nameof(defaultSettings));
        }

        public Guid PluginId { get; }

        public Settings DefaultSettings { get; }

        /// <summary>
        /// The motion detection plug-in's settings; its defaults are those of
        /// <see cref="MotionDetectionSettings"/> (the administration client's motion detection tab
        /// starts its group sliders from them).
        /// </summary>
        public static PluginSettings GetMotionDetectionPluginSettings()
        {
            return new PluginSettings(WellKnownPluginIds.MotionPluginId, new Settings(new MotionDetectionSettings().Config2Xml()));
        }
    }
}
