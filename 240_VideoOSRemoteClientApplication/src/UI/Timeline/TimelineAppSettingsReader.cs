using System;
using System.Configuration;
using System.Globalization;
using VideoOS.UI.Common.WPF.Timeline;

namespace VideoOS.RemoteClient.Application.UI.Timeline
{
    /// <summary>
    /// This class is used by the TimelineControl to read the AppSettings.
    /// </summary>
    internal class TimelineAppSettingsReader : IConfigReader
    {

        /// <summary>
        /// Gets the config value.
        /// </summary>
        /// <param name="configKey">The config key.</param>
        /// <returns></returns>
        public object GetConfig(string configKey)
        {
            //Use MaxValue in offline mode to disable the periodic refreshes
            if (Application.ControllerManager.ApplicationController.IsOffline)
            {
                // Only these two refresh spans are overridden offline. Every other key still falls
                // through to the configuration file.
                if (configKey == "LiveViewsRefreshSpan")
                    return TimeSpan.MaxValue;
                if (configKey == "DatabaseStartRefreshSpan")
                    return TimeSpan.MaxValue;
            }
            // Keys are looked up with a "Timeline." prefix, so "LiveViewsRefreshSpan" reads
            // "Timeline.LiveViewsRefreshSpan". The result is a raw string, or null when the key is
            // absent, and callers must parse it themselves.
            return ConfigurationManager.AppSettings[string.Format(CultureInfo.InvariantCulture, "Timeline.{0}", configKey)];
        }
    }
}
