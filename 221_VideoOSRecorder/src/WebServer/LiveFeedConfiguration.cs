using System;

namespace VideoOS.Recorder.WebServer
{
    /// <summary>
    /// Carries a device ID and parallel arrays of setting names and values; entry i of each array
    /// belongs together.
    /// </summary>
    class LiveFeedConfiguration
    {
        /// <summary>
        /// The ID of the device that the feed originates from
        /// </summary>
        internal Guid DeviceID = Guid.Empty;

        /// <summary>
        /// The setting keys, such as exposure or saturation
        /// </summary>
        internal string[] SettingsName;

        /// <summary>
        /// The new values to apply to the settings
        /// </summary>
        internal string[] SettingsValue;
        
        public LiveFeedConfiguration()
        {
        }
    }
}
