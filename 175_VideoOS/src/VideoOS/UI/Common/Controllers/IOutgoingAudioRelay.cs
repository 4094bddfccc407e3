/*
 * Defines how UI code controls sending the operator's microphone audio, and the two immutable
 * event payloads it raises: an error message and an integer meter level. Implementations are
 * disposable, so their owner must release them through Dispose.
 */
using System;
using System.Collections.ObjectModel;

namespace VideoOS.UI.Common.Controllers
{
    /// <summary>
    /// Sends the operator's microphone to the active speakers (220's OutgoingAudioRelay, through
    /// 240's proxy).
    /// </summary>
    public interface IOutgoingAudioRelay : IDisposable
    {
        event EventHandler IsEnabledChanged;

        event EventHandler<AudioMeterEventArgs> AudioMeterLevelChanged;

        event EventHandler<AudioErrorEventArgs> ErrorMessageChanged;

        ReadOnlyCollection<Guid> ActiveSpeakerIds { get; set; }

        bool OutgoingAudioSupported { get; set; }

        bool IsEnabled { get; set; }

        void Init();

        void StartTransmission();

        void StopTransmission();
    }

    public class AudioErrorEventArgs : EventArgs
    {
        public AudioErrorEventArgs(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; }
    }

    public class AudioMeterEventArgs : EventArgs
    {
        /// <summary>
        /// The level is passed through unchanged; its range is set by whoever raises the event.
        /// </summary>
        public AudioMeterEventArgs(int audioMeterLevel)
        {
            AudioMeterLevel = audioMeterLevel;
        }

        public int AudioMeterLevel { get; }
    }
}
