namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Audio Player interface for communication with Additional Audio Plugin.
    /// </summary>
    public interface IAudioPlayerInternal
    {
        /// <summary>
        /// Microphone device.
        /// </summary>
        FQID MicrophoneFQID { get; set; }

        /// <summary>
        /// Speaker device.
        /// </summary>
        FQID SpeakerFQID { get; set; }

        /// <summary>
        /// Device for the Playback Controller.
        /// </summary>
        FQID PlaybackControllerFQID { get; set; }

        /// <summary>
        /// Initialize and process configuration.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Connect.
        /// </summary>
        void Connect();

        /// <summary>
        /// Disconnect.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Close and release media resources.
        /// </summary>
        void Close();

        /// <summary>
        /// Audio Volume.
        /// </summary>
        double Volume { get; set; }

        /// <summary>
        /// Audio Mute.
        /// </summary>
        bool Mute { get; set; }

        /// <summary>
        /// If true AudioMeterValueEvents are transmitted.
        /// </summary>
        bool ReportAudioMeterValue { get; set; }

#pragma warning disable 0067        // marked as non used because these are events for remote connections
        /// <summary>
        /// Connect response event.
        /// </summary>
        event ConnectResponseEventHandler ConnectResponseEvent;

        /// <summary>
        /// Connection state changed event.
        /// </summary>
        event AudioPlayer.ConnectionStateChangedHandler ConnectionStateChangedEvent;

        /// <summary>
        /// Audio meter values transmitted when ReportAudioMeterValue is true.
        /// </summary>
        event AudioPlayer.AudioMeterValueChangedHandler AudioMeterValueChangedEvent;
#pragma warning restore 0067

        /// <summary>
        /// Connection state 0 = Waiting, 1 = Completed async, else Failed.
        /// </summary>
        int ConnectionState { get; }
    }
}
