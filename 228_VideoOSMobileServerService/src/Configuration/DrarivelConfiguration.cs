using System.Collections.Generic;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Server.Service.Configuration
{
    /// <summary>
    /// How adaptive streaming picks the stream: the size asked for, a size reduced by the configured
    /// percentage, or the smallest stream (the order of the admin plug-in's streaming mode list).
    /// </summary>
    public enum AdaptiveStreamingMode
    {
        Normal,
        ReduceSize,
        MinimalStream
    }

    /// <summary>
    /// The mobile server's settings on the VMS (the properties of its item, as the admin plug-in writes them
    /// under the Definitions names); everything is off until the settings are applied.
    /// </summary>
    public class DrarivelConfiguration
    {
        public static readonly DrarivelConfiguration Instance = new DrarivelConfiguration();

        public bool AllCamerasViewEnabled { get; private set; }

        /// <summary>
        /// Audio from the cameras' microphones to the clients.
        /// </summary>
        public bool OutgoingAudioEnabled { get; private set; }

        /// <summary>
        /// Audio from the clients to the cameras' speakers (push to talk).
        /// </summary>
        public bool IncomingAudioEnabled { get; private set; }

        public bool TranscodedStreamingEnabled { get; private set; }

        public AdaptiveStreamingMode AdaptiveStreamingMode { get; private set; }

        public void InitFromConfigSettings(Dictionary<string, string> settings)
        {
            AllCamerasViewEnabled = IsTrue(settings, Definitions.AllCamerasView);
            OutgoingAudioEnabled = IsTrue(settings, Definitions.Audio);
            IncomingAudioEnabled = IsTrue(settings, Definitions.IncomingAudio);
            TranscodedStreamingEnabled = IsTrue(settings, Definitions.TranscodedStreamingEnabledName);
            AdaptiveStreamingMode = settings.TryGetValue(Definitions.AdaptiveStreamingMode, out var mode)
                ? (AdaptiveStreamingMode)mode.ToInt32()
                : AdaptiveStreamingMode.Normal;
        }

        private static bool IsTrue(Dictionary<string, string> settings, string name)
        {
            return settings.TryGetValue(name, out var value) && value.IsTrue();
        }
    }
}
