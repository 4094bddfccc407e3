namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>Interface containing a media device information</summary>
    public interface IMediaDeviceInfo : IDeviceInfo
    {
        /// <summary>Tracks available on device</summary>
        ITrackInfo[] Tracks { get; set; }

        /// <summary>Multicast is enable on device</summary>
        bool MulticastEnabled { get; set; }

        /// <summary>Player supports edge storage on device</summary>
        bool EdgeStorageSupported { get; set; }

        /// <summary>Player can fetch and play back recordings from edge storage on device</summary>
        bool EdgeStoragePlayback { get; set; }

        /// <summary>The duration (Seconds) after which a manual recording is automatically stopped.</summary>
        int StopManualRecordingSeconds { get; set; }
    }
}
