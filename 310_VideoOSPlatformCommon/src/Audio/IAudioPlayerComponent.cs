using System;

namespace VideoOS.Platform.Common.Audio
{
    /// <summary>
    /// Audio player for one camera stream, supporting live and recorded playback.
    /// </summary>
    internal interface IAudioPlayerComponent : IDisposable
    {
        bool SupportsPlayback { get; }

        /// <summary>
        /// This event is triggered when a connection attempt succeeds or fails.
        /// Connecting is achieved by any one of the methods ConnectUsingConfiguration, LiveStart and PlayBackStart
        /// </summary>
        event EventHandler<EventArgs<bool>> OnConnectionAttemptCompleted;

        /// <summary>
        /// This event is triggered when the connection is lost
        /// </summary>
        event EventHandler OnConnectionLost;

        /// <summary>
        /// This event is triggered when audio data is received and the audio meter value is reported
        /// </summary>
        event EventHandler<EventArgs<int>> OnAudioMeterValueChanged;

        bool Connected { get; }

        bool Mute { get; set; }

        bool ReportAudioMeterValue { get; set; }

        /// <summary>
        /// Also reconnects an existing connection, except when only the token changed.
        /// </summary>
        void ConnectUsingConfiguration(string configuration);

        void Disconnect();

        void SetConfiguration(string configuration);

        void LiveStart();

        void LiveStop();

        void PlaybackStart(DateTime startTime);

        /// <summary>
        /// Moves recorded playback to a new time; ignored unless connected and playing back.
        /// </summary>
        void PlaybackReSync(DateTime syncTime);

        void PlaybackStop();

        /// <summary>
        /// A volume change also clears Mute.
        /// </summary>
        void SetVolume(double volume);
    }
}
