/*
 * Holds one shared settings object for live sources; the connect timeout starts at five seconds
 * and is read whenever a channel is created.
 */
using System;

namespace VideoOS.Mobile.VideoSource
{
    public class LiveSourceConfiguration : ILiveSourceConfiguration
    {
        private LiveSourceConfiguration()
        {
            ToolkitConnectTimeout = TimeSpan.FromSeconds(5);
        }

        public TimeSpan ToolkitConnectTimeout { get; set; }

        public static ILiveSourceConfiguration Instance = new LiveSourceConfiguration();
    }
}
