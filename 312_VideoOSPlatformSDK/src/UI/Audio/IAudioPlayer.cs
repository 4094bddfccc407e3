using System;
using System.Linq;

namespace VideoOS.Platform.SDK.UI.Audio
{
    /// <summary>
    /// Interface for using a player for audio from a <see cref="IStreamDevice"/>.
    /// </summary>
    internal interface IAudioPlayer : IDisposable
    {
        /// <summary>
        /// Flag indicating if the audio player supports audio playback.
        /// </summary>
        bool AudioPlaybackSupported { get; }

        /// <summary>
        /// Connection attempt completed event.
        /// </summary>
        event EventHandler ConnectionAttemptCompleted;

        /// <summary>
        /// Disconnect the audio player.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Gets the connection status.
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// True if the <see cref="IStreamDevice"/> connected to the audio player is a
        /// <see cref="IMicrophone"/>.
        /// </summary>
        bool IsMicrophone { get; }

        /// <summary>
        /// True if the <see cref="IStreamDevice"/> connected to the audio player is a
        /// <see cref="ISpeaker"/>.
        /// </summary>
        bool IsSpeaker { get; }

        /// <summary>
        /// Gets or sets the flag telling if audio output is muted.
        /// </summary>
        bool IsMuted { get; set; }

        /// <summary>
        /// Desired volume used when playing audio
        /// </summary>
        double DesiredVolume { get; set; }

        /// <summary>
        /// Re-Synchronize playback audio data to a specified time.
        /// </summary>
        /// <param name="syncTime">Resync time (UTC) for audio playback.</param>
        void ReSyncPlayback(DateTime syncTime);

        /// <summary>
        /// Instruct the audio player to start playing live audio data.
        /// </summary>
        void StartLive();

        /// <summary>
        /// Instruct the audio player to start playback audio data from a specified time onwards.
        /// </summary>
        /// <param name="startTime">Start time (UTC) for audio playback.</param>
        void StartPlayback(DateTime startTime);

        /// <summary>
        /// Instruct the audio player to stop playing live audio data.
        /// </summary>
        void StopLive();

        /// <summary>
        /// Instruct the audio player to stop playing playback audio data.
        /// </summary>
        void StopPlayback();
    }
}
