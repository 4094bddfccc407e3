using System;

namespace VideoOS.UI.Common.Controllers
{
    /// <summary>
    /// Makes the client's audio players; a player of a higher priority that plays turns the others
    /// down (240's AudioPlayerController).
    /// </summary>
    public interface IAudioPlayerController
    {
        IAudioPlayer Create(AudioPlayerPriority priority);
    }

    public enum AudioPlayerPriority
    {
        Low,
        Normal,
        InMemoryMode
    }

    /// <summary>
    /// Plays a microphone's live audio.
    /// </summary>
    public interface IAudioPlayer : IDisposable
    {
        /// <summary>Raised when a connection made by <see cref="Connect"/> has succeeded or failed.</summary>
        event EventHandler ConnectionAttemptCompleted;

        bool AudioPlaybackSupported { get; }

        bool IsConnected { get; }

        void Connect(Guid deviceId);

        void Disconnect();

        void StartLive();

        void StopLive();
    }
}
